using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// Requests the player's name from the service layer each time AltimeterManager invokes its
/// listener, then hands the answer to HudNotifier.SetPlayerName. The listener is added when the
/// framework initializes and removed when it is destroyed, so requests can only start between those
/// two calls.
/// </summary>
internal sealed class BootstrapService : IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        FrameworkHooks.AddListener(RequestPlayerName);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        FrameworkHooks.RemoveListener(RequestPlayerName);
    }

    [Inject] public IServiceRequestFactory ServiceRequests { private get; set; }
    [Inject] public HudNotifier PlayerSession { private get; set; }
    [Inject] public AltimeterManager FrameworkHooks { private get; set; }

    private void RequestPlayerName()
    {
        // Each invocation builds a new request. Only a success answer is supplied; no failure
        // callback is given.
        ServiceRequests.Create<GetPlayerNameRequest>().SetAnswer(new ServiceAnswer<string>(OnPlayerNameReceived)).Execute();
    }

    private void OnPlayerNameReceived(string playerName)
    {
        PlayerSession.SetPlayerName(playerName);
    }
}
