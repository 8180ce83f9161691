// Stand-in for the Fabric audio middleware: the game's files import Fabric.Data but use none of
// its types; this marker makes the namespace exist.
namespace Fabric.Data
{
    internal static class DataNamespace
    {
    }
}
