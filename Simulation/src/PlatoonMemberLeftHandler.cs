using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;
using System;

/// <summary>
/// Removes the departing member from the cached party and sends listeners a copy.
/// </summary>
internal sealed class PlatoonMemberLeftHandler : EventHandlerBase<Party>, IEventHandler<Party>, IPhotonEventHandler, IEventHandler2
{
    public override SocialEventCode GetEventCode()
    {
        return SocialEventCode.PlatoonMemberLeft;
    }

    protected override void HandleSocialEvent(EventData eventData)
    {
        // Parameter 1 holds the leaving player's id.
        string playerId = (string)eventData.Parameters[1];
        ChatSessionState.CurrentParty.RemoveMember(playerId);
        Dispatch((Party)ChatSessionState.CurrentParty.Clone());
    }

    internal void AddPartyListener(Action<Party> listener)
    {
        AddListener(listener);
    }
}
