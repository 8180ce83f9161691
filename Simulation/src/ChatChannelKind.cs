/// <summary>
/// The kind of channel a chat message was said in, which picks its labels and colour; it travels
/// as its number.
/// </summary>
internal enum ChatChannelKind
{
    Public,
    Party,
    Clan,
    Private,
    Custom
}
