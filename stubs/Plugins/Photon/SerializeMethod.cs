// Stand-in for the Photon .NET client: turns a registered custom type into bytes.
namespace ExitGames.Client.Photon
{
    public delegate byte[] SerializeMethod(object customObject);
}
