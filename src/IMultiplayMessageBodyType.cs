/// <summary>
/// Marks the classes that can travel as the body of a multiplayer message.
/// </summary>
public interface IMultiplayMessageBodyType {
}
