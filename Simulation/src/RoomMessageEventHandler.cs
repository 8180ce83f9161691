/*
 * Listens for Photon room event code 3 and completes its callback task with the string stored at
 * parameter key 19.
 */
using ExitGames.Client.Photon;

sealed class RoomMessageEventHandler : CallbackTask<string>, IEventHandler<string>, IStringListener<string>, IEventHandler2, IEventSubscriber2
{
    public RoomMessageEventHandler()
    {
    }

    public override int GetEventCode()
    {
        return 3;
    }

    protected override void ParseMessage(EventData evData)
    {
        string param = (string) evData.Parameters[19];
        NotifyCompletion(param);
    }
}
