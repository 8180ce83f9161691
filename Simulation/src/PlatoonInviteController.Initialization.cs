/// <summary>
/// The other half of the platoon invite controller: it starts showing queued invites once the
/// framework has initialized, when the pop-up has attached itself.
/// </summary>
internal sealed partial class PlatoonInviteController : Svelto.Context.IWaitForFrameworkInitialization
{
    void Svelto.Context.IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        Arm();
    }
}
