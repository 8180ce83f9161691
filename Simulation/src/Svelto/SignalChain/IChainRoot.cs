/*
 * Marks the object where a BubbleSignal<IChainRoot> stops climbing.
 */
namespace Svelto.SignalChain
{
    public interface IChainRoot
    {
    }
}
