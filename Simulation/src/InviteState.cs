/// <summary>
/// Where a platoon invite popup stands: waiting for the platoon controller, to be shown, or shown
/// and waiting for the player's answer.
/// </summary>
internal enum InviteState
{
    WaitForController,
    ShowPopup,
    WaitForInterface
}
