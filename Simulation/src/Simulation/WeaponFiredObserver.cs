/*
 * Listens to one WeaponFiredObservable instance, which it receives through its constructor.
 */
using Svelto.Observer;

namespace Simulation
{
    public class WeaponFiredObserver : IntraNamespacesObserver<float>
    {
        public WeaponFiredObserver(WeaponFiredObservable observable) : base(observable) {}
    }
}
