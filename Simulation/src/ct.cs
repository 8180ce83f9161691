/// <summary>
/// The ranked-mode state GameplayEventListener resets when the local player is reset; nothing in
/// the code reads that state, so djr has none to clear.
/// </summary>
internal sealed class ct
{
    public void djr()
    {
    }
}
