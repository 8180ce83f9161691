// Stand-in for HOTween: the game's files import Holoville.HOTween.Core but use none of its
// types; this marker makes the namespace exist.
namespace Holoville.HOTween.Core
{
    internal static class CoreNamespace
    {
    }
}
