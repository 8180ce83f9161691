/*
 * Shows platoon invites through a popup using a small state machine. QueueInvite records an invite
 * only while waiting for the controller, and Tick shows it once the controller is armed. Every
 * user action or popup change returns the state to waiting.
 */
using UnityEngine;

internal sealed partial class PlatoonInviteController: Svelto.Ticker.ITickable
{
    private string _inviteId;
    private InviteState _InviteState = InviteState.WaitForController;
    private bool _updateTickableStarted;
    private PlatoonInvitePopup _inviteInterface;

    [Svelto.IoC.Inject]
    internal PlatoonController PlatoonService{private get; set;}

    public PlatoonInviteController()
    {
    }

    public void Arm ()
    {
        _updateTickableStarted = true;
    }

    public void QueueInvite (string inviteId)
    {
        // Invites that arrive while another is pending or shown are dropped.
        if(_InviteState == InviteState.WaitForController)
        {
            _inviteId = inviteId;
            _InviteState = InviteState.ShowPopup;
        }
    }

    public void Tick(float deltaTime)
    {
        // Until Arm is called, queued invites stay pending.
        if (_updateTickableStarted == false)
            return;

        switch (_InviteState)
        {
            case InviteState.ShowPopup:
                ShowInterface();
                // The state advances even with no popup attached. In that case the invite is not
                // shown, and later invites are dropped until something resets the state.
                _InviteState = InviteState.WaitForInterface;
                break;
            default:
                // Nothing...we're still waiting for user input
                break;
        }
    }

    public void AttachPopup(PlatoonInvitePopup popup)
    {
        // Attaching a popup also discards an invite still waiting to be shown.
        _InviteState = InviteState.WaitForController;
        _inviteInterface = popup;
    }

    public void AcceptInvite()
    {
        _InviteState = InviteState.WaitForController;
        PlatoonService.SendJoinRequest(_inviteId);
    }

    public void DeclineInvite()
    {
        _InviteState = InviteState.WaitForController;
        PlatoonService.RefreshInvites(_inviteId);
    }

    public void ClearPlatoon()
    {
        _InviteState = InviteState.WaitForController;
        PlatoonService.ClearInvites();
    }

    public void HidePopup()
    {
        _InviteState = InviteState.WaitForController;
        if (_inviteInterface != null && _inviteInterface.enabled)
        {
            _inviteInterface.Hide();
        }
    }

    void ShowInterface()
    {
        if(_inviteInterface != null)
        {
            _inviteInterface.Show(_inviteId);
        }
    }
}
