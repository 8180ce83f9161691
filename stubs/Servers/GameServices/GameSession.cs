// Stand-in for the game's Photon services: one connected peer, the player it signed in as, and the
// writes to its socket (responses and pushed events), one at a time.
using System.IO;
using ExitGames.Client.Photon;

public sealed class GameSession
{
    readonly Stream stream;

    public GameSession(Stream stream, string service)
    {
        this.stream = stream;
        Service = service;
    }

    public string Service { get; private set; }

    public string UserName { get; set; }

    public PlayerAccount Account
    {
        get { return GameServicesServer.State.AccountOf(UserName); }
    }

    public void Send(OperationResponse response)
    {
        lock (stream) PhotonFraming.Write(stream, response);
    }

    public void Send(EventData eventData)
    {
        try
        {
            lock (stream) PhotonFraming.Write(stream, eventData);
        }
        catch (IOException)
        {
        }
    }
}
