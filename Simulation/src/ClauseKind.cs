/// <summary>
/// The machine data tag a player's state carries; callers only store and hand it back.
/// </summary>
internal enum ClauseKind
{
}
