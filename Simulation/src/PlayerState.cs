/// <summary>
/// The local player's view state as the weapon zoom reports it to its listeners.
/// </summary>
public enum PlayerState
{
    Normal,
    Zoomed
}
