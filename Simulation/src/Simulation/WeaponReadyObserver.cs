/*
 * Listens to the WeaponReadyObservable instance passed to its constructor.
 */
using Svelto.ES;
using Svelto.Observer;

namespace Simulation
{
    public class WeaponReadyObserver : IntraNamespacesObserver<int>
    {
        public WeaponReadyObserver(WeaponReadyObservable observable) : base(observable) { }
    }
}
