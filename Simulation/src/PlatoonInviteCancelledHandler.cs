using System;

internal sealed class PlatoonInviteCancelledHandler : BinaryEventBase<string, string[]>, DualDataListener<string, string[]>, IEventHandler2, ISocialEventHandler
{
    private const byte UserParameterKey = 17;

    [System.Runtime.CompilerServices.SpecialName]
    public override SocialServiceLayer.Photon.SocialEventCode GetEventCode()
    {
        return SocialServiceLayer.Photon.SocialEventCode.PlatoonInviteCancelled;
    }

    protected override void HandleSocialEvent(ExitGames.Client.Photon.EventData eventData)
    {
        string text = (string)eventData.Parameters[UserParameterKey];
        // Removes the cancelled user from the pending invite set, if that set exists, and passes
        // along the remaining names; with no set, null is passed instead.
        if (ChatSessionState.pendingInvites != null)
        {
            if (ChatSessionState.pendingInvites.Contains(text))
            {
                ChatSessionState.pendingInvites.Remove(text);
            }
            this.Dispatch(text, ChatSessionState.pendingInvites.ToArray());
        }
        else
        {
            this.Dispatch(text, null);
        }
    }

    void DualDataListener<string, string[]>.SetCallBack(Action<string, string[]> callback)
    {
        this.SetHandler(callback);
    }
}
