/*
 * Defines a listener that is handed a watchable object to listen to.
 */
using System;

namespace Svelto.SignalChain
{
    public interface IChainListener
    {
        void Listen(Object watchable);
    }
}
