/// <summary>
/// Zoom state of the local player's weapon view.
/// </summary>
internal enum PlayerState
{
    Normal,
    Zoomed
}
