/// <summary>
/// Block units: ATOMICITY is the length of one block in world units.
/// </summary>
public static class BlockHelper {
	public const float ATOMICITY = 1f;
}
