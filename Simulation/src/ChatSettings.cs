/// <summary>
/// Bound by the composition roots; no code of the game calls a member of it, so it holds
/// nothing.
/// </summary>
internal sealed class ChatSettings
{
}
