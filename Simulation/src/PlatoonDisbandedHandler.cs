using System;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

/// <summary>
/// Resets the local party state when the platoon this client is in gets disbanded.
/// </summary>
internal sealed class PlatoonDisbandedHandler : EventHandlerBase<Party>, IEventHandler<Party>, IEventHandler2, IEventSubscriber
{
    public override SocialEventCode GetEventCode()
    {
        return SocialEventCode.PlatoonDisbanded;
    }

    protected override void HandleSocialEvent(EventData e)
    {
        // Parameter 16 is the disbanded platoon's name.
        var platoonName = (string)e.Parameters[16];

        // Ignores disbands of other platoons or when no party state is initialised.
        if (ChatSessionState.CurrentParty.IsInitialized() && ChatSessionState.CurrentParty.GetId() == platoonName)
        {
            ChatSessionState.CurrentParty = new Party();
            // Observers receive a clone, so they cannot mutate the shared state.
            Dispatch((Party)ChatSessionState.CurrentParty.Clone());
        }
    }

    internal void Subscribe(Action<Party> customObserver)
    {
        AddListener(customObserver);
    }
}
