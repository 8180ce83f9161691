/*
 * Tracks the current Party and reports game-mode availability from it. Once dependencies are
 * injected, a service request loads the party asynchronously, and SetGameMode can also replace it
 * directly. Availability is Enabled until a party is present and initialized, then PlatoonLocked.
 */
using System;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class GameModeAvailabilityHandler : IDependencyAware
{
    private Party party;
    private RequestFactory _serviceRequestFactory;

    void IDependencyAware.OnDependenciesInjected()
    {
        // This runs after injection because the request needs RequestFactory to be set.
        this.requestParty(new Action<Party>(this.onPartyLoaded));
    }

    [Inject]
    internal RequestFactory RequestFactory
    {
        private get
        {
            return this._serviceRequestFactory;
        }
        set
        {
            this._serviceRequestFactory = value;
        }
    }

    private void displayServiceErrorMessage(ServiceBehaviour service)
    {
        ErrorWindow.ShowStandardErrorWindow(service);
    }

    public GameModeAvailabilityState GetAvailability()
    {
        // If no party has been loaded or set, for example while the request is pending or after it
        // failed, this falls back to Enabled.
        if ((this.party == null) || !this.party.IsInitialized())
        {
            return GameModeAvailabilityState.Enabled;
        }
        return GameModeAvailabilityState.PlatoonLocked;
    }

    public void SetGameMode(Party value)
    {
        this.party = value;
    }

    private void requestParty(Action<Party> onLoaded)
    {
        ((IServiceRequestFactory)this.RequestFactory).Create<IAnswerRequest>().SetAnswer(new ServiceAnswer<Party>(onLoaded, new Action<ServiceBehaviour>(this.onPartyFailed))).Execute();
    }

    /// <summary>
    /// This only logs the failure, so party keeps whatever value it had before.
    /// </summary>
    private void onPartyFailed(ServiceBehaviour behaviour)
    {
        RemoteLogger.LogErrorWithDefaults(behaviour.errorTitle, behaviour.errorBody, null, null);
    }

    private void onPartyLoaded(Party value)
    {
        this.party = value;
    }
}
