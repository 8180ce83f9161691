// Stand-in for the Photon .NET client: rebuilds a registered custom type from its bytes.
namespace ExitGames.Client.Photon
{
    public delegate object DeserializeMethod(byte[] serializedCustomObject);
}
