/// <summary>
/// Handler of a friend's answer to a chat: the friend and the friend's state.
/// </summary>
internal interface IChatEventListener : DualDataListener<string, ApplicationModel.ClientState>, IEventHandler2
{
}
