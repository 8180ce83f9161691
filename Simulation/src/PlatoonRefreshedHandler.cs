using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

/// <summary>
/// The server sent the player's platoon anew (16 its id, 17 its leader, 14 its lobby, 7 the
/// members, 18 their statuses): it replaces the session's platoon and listeners get a copy.
/// </summary>
internal sealed class PlatoonRefreshedHandler : EventHandlerBase<Party>, PlatoonRefreshedEvent
{
    public override SocialEventCode GetEventCode()
    {
        return SocialEventCode.PlatoonRefreshed;
    }

    protected override void HandleSocialEvent(EventData eventData)
    {
        string[] names = (string[])eventData.Parameters[7];
        QueueSlot.QueueStatus[] statuses = (QueueSlot.QueueStatus[])eventData.Parameters[18];
        ChatSessionState.CurrentParty = new Party((string)eventData.Parameters[16], (string)eventData.Parameters[17], (string)eventData.Parameters[14]);
        for (int i = 0; i < names.Length; i++)
        {
            ChatSessionState.CurrentParty.AddMember(new QueueSlot(names[i], statuses[i]));
        }
        Dispatch((Party)ChatSessionState.CurrentParty.Clone());
    }
}
