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

    protected override void __n0b1b25ca3090aa04eacaf903(EventData e)
    {
        // Parameter 16 is the disbanded platoon's name.
        var platoonName = (string)e.Parameters[16];

        // Ignores disbands of other platoons or when no party state is initialised.
        if (ChatSessionState.acny.IsInitialized() && ChatSessionState.acny.GetId() == platoonName)
        {
            ChatSessionState.acny = new Party();
            // Observers receive a clone, so they cannot mutate the shared state.
            qms((Party)ChatSessionState.acny.Clone());
        }
    }

    internal void Subscribe(Action<Party> customObserver)
    {
        qmr(customObserver);
    }
}
