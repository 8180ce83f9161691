// Stand-in for the Fabric audio middleware: the game's files import Fabric.GameLogic but use none of
// its types; this marker makes the namespace exist.
namespace Fabric.GameLogic
{
    internal static class GameLogicNamespace
    {
    }
}
