/*
 * Declares an observable and observer pair that carry LockOnData, a value record of which shooter
 * locked onto which player and machine, and whether the lock holds.
 */
using Svelto.Observer;

namespace Simulation
{
    public class LockOnStateObservable : Observable<LockOnData> { }

    public class LockOnStateObserver : IntraNamespacesObserver<LockOnData>
    {
        public LockOnStateObserver(LockOnStateObservable observable) : base(observable) { }
    }

    public struct LockOnData
    {
        public int shooterId;
        public int targetPlayerId;
        public int targetMachineId;
        public bool hasAcquiredLock;

        /// <summary>
        /// a, b, g and r fill shooterId, targetPlayerId, targetMachineId and hasAcquiredLock, in
        /// that order.
        /// </summary>
        public LockOnData(int a, int b, int g, bool r)
        {
            shooterId = a;
            targetPlayerId = b;
            targetMachineId = g;
            hasAcquiredLock = r;
        }
    }
}
