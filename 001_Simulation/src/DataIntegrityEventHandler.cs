using System;
using ExitGames.Client.Photon;
using Services.Web.Photon;

/// <summary>
/// Handles the web services' message event: the server's message about the player's data
/// (parameter 19, where the status answer carries it too) goes to the bound callback, which shows
/// the data-error dialogue.
/// </summary>
internal sealed class DataIntegrityEventHandler : IEventRegistrant, IInternetConnectionService
{
    Action<string> _onMessage;

    public void SetCompletionHandler(Action<string> handler)
    {
        _onMessage = handler;
    }

    public override int GetByteCode()
    {
        return (byte)WebServicesEventCode.DevMessage;
    }

    public override void HandleEvent(object eventObject)
    {
        _onMessage((string)((EventData)eventObject).Parameters[19]);
    }
}
