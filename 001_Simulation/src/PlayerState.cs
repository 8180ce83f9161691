/// <summary>
/// The local player's view state as the weapon zoom reports it to its listeners.
/// </summary>
public enum PlayerState
/// Zoom state of the local player's weapon view.
internal enum PlayerState
{
    Normal,
    Zoomed
}
