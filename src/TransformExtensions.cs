using UnityEngine;

/// <summary>
/// Color of a block: its model's material color, or the transform's own Renderer when it has no
/// block model.
/// </summary>
public static class TransformExtensions {

	public static Color GetColor (this Transform t) {
		Renderer renderer = ColorRenderer (t);
		return renderer != null ? renderer.material.color : Color.white;
	}

	public static void SetColor (this Transform t, Color color) {
		Renderer renderer = ColorRenderer (t);
		if (renderer != null) {
			renderer.material.color = color;
		}
	}

	private static Renderer ColorRenderer (Transform t) {
		Block block = t.GetComponent<Block>();
		if (block != null && block.model != null && block.model.GetComponent<Renderer>() != null) {
			return block.model.GetComponent<Renderer>();
		}
		return t.GetComponent<Renderer>();
	}
}
