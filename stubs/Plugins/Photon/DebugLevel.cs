// Stand-in for the Photon .NET client: how serious a message handed to DebugReturn is.
namespace ExitGames.Client.Photon
{
    public enum DebugLevel : byte
    {
        OFF = 0,
        ERROR = 1,
        WARNING = 2,
        INFO = 3,
        ALL = 5
    }
}
