// Stand-in for the Fabric audio middleware: the game's files import Fabric.Core but use none of
// its types; this marker makes the namespace exist.
namespace Fabric.Core
{
    internal static class CoreNamespace
    {
    }
}
