/// <summary>
/// Narrower form of NetworkEventDispatcher3 that has the same command registration, SendEvent and
/// SendData, but no per-player sends and no relay.
/// </summary>
internal interface NetworkSender
{
    void RegisterCommand(NetworkEvents.NetworkEvent p0, global::Svelto.Command.ICommand p1);

    void RegisterCommand<T>(NetworkEvents.NetworkEvent p0, global::Svelto.Command.ICommand p1) where T : BinaryPayload2;

    void SendEvent(NetworkEvents.NetworkEvent p0, BinaryPayload2 p1);

    void SendData<T>(NetworkEvents.NetworkEvent p0, T p1, byte[] p2);
}
