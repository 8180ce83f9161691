using ExitGames.Client.Photon;

/// <summary>
/// Handles the web services' maintenance-mode event (code 3): the message under parameter key 19,
/// the key the maintenance-mode request's answer holds it under.
/// </summary>
internal sealed class MaintenanceModeEventHandler : ActionSourceBase<string>, IEventHandler<string>, IEventHandler2, IInternetConnectionService
{
    public override int GetEventCode()
    {
        return (int)Services.Web.Photon.WebServicesEventCode.MaintenanceMode;
    }

    protected override void HandleEventData(EventData eventData)
    {
        InvokeCallback((string)eventData.Parameters[19]);
    }
}
