/// <summary>
/// The ranked-mode state GameplayEventListener resets when the local player is reset; nothing in
/// the code reads that state, so Reset has none to clear.
/// </summary>
internal sealed class ct
{
    public void Reset()
    {
    }
}
