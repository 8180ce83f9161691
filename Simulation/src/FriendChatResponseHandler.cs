/// <summary>
/// Handles the FriendChatResponse chat event: it reads a friend name from parameter 5 and a client
/// state from parameter 17, then dispatches both to the callback registered through SetCallBack.
/// </summary>
internal sealed class FriendChatResponseHandler : DualArgDispatcher<string, ApplicationModel.ClientState>, DualDataListener<string, ApplicationModel.ClientState>, IEventHandler2, IChatEventListener {
    public FriendChatResponseHandler() {
    }
    public override ChatServiceLayer.Photon.ChatEventCode GetChatChatEventCode() {
        return ChatServiceLayer.Photon.ChatEventCode.FriendChatResponse;
    }
    protected override void Execute(ExitGames.Client.Photon.EventData eventData) {
        string friendName = (string)eventData.Parameters[5];
        // The parameter is unboxed as int before the enum conversion, so a value of any other type
        // throws InvalidCastException.
        ApplicationModel.ClientState state = (ApplicationModel.ClientState)(int)eventData.Parameters[17];
        Dispatch(friendName, state);
    }
    void DualDataListener<string, ApplicationModel.ClientState>.SetCallBack(System.Action<string, ApplicationModel.ClientState> callback) {
        SetCallback(callback);
    }
}
