// Stand-in for Bolt: the game's files import BoltInternal but use none of its types; this marker
// makes the namespace exist.
namespace BoltInternal
{
    internal static class BoltInternalNamespace
    {
    }
}
