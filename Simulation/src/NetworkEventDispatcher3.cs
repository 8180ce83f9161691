/// <summary>
/// Registers commands against NetworkEvent codes and sends BinaryPayload2 payloads to one player
/// id, to an array of ids, or with no target given, or relays one to a player; SendData carries a
/// typed value together with raw bytes.
/// </summary>
internal interface NetworkEventDispatcher3
{
    void RegisterCommand(NetworkEvents.NetworkEvent p0, global::Svelto.Command.ICommand p1);

    void RegisterCommand<T>(NetworkEvents.NetworkEvent p0, global::Svelto.Command.ICommand p1) where T : BinaryPayload2;

    void SendEventToPlayer(NetworkEvents.NetworkEvent p0, int p1, BinaryPayload2 p2);

    void SendEventToPlayers(NetworkEvents.NetworkEvent p0, int[] p1, BinaryPayload2 p2);

    void SendEvent(NetworkEvents.NetworkEvent p0, BinaryPayload2 p1);

    void RelayEventToPlayer(NetworkEvents.NetworkEvent p0, int p1, BinaryPayload2 p2);

    void SendData<T>(NetworkEvents.NetworkEvent p0, T p1, byte[] p2);
}
