/// <summary>
/// The kind of chat room the chat input is on, as the chat view reports it and the chat widget
/// labels it: the presenter's kinds (global, battle, team, platoon, friend) and the widget's
/// labelled ones (say, local, whisper, system). A kind without a label gets the widget's default
/// one.
/// </summary>
internal enum ChatRoomType
{
    Say,
    Local,
    Team,
    Whisper,
    System,
    Global,
    Battle,
    Platoon,
    Friend
}
