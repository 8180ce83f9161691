/*
 * Defines a ticker that adds and removes any ITickableBase.
 */
using Svelto.Tasks;

namespace Svelto.Ticker
{
    public interface ITicker
    {
        void Add(ITickableBase tickable);
        void Remove(ITickableBase tickable);
    }
}
