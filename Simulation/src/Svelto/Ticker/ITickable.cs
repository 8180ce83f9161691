/*
 * Defines a per-frame tickable whose Tick receives the elapsed seconds.
 */
namespace Svelto.Ticker
{
    public interface ITickable : ITickableBase
    {
        void Tick(float deltaSec);
    }
}
