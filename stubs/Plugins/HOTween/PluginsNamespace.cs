// Stand-in for HOTween: the game's files import Holoville.HOTween.Plugins but use none of its
// types; this marker makes the namespace exist.
namespace Holoville.HOTween.Plugins
{
    internal static class PluginsNamespace
    {
    }
}
