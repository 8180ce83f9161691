/*
 * Listens to the WeaponNoFireObservable instance passed to its constructor.
 */
using Svelto.ES;
using Svelto.Observer;

namespace Simulation
{
    public class WeaponNoFireObserver : IntraNamespacesObserver<int>
    {
        public WeaponNoFireObserver(WeaponNoFireObservable observable) : base(observable) { }
    }
}
