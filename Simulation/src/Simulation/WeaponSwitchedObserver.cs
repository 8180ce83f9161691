/*
 * Pairs an observable and an observer that carry a WeaponSubCategory value; each observer is built
 * from an observable instance.
 */
using Svelto.Observer;

namespace Simulation
{
    public class WeaponSwitchedObservable : Observable<WeaponSubCategory>
    {

    }

    public class WeaponSwitchedObserver : IntraNamespacesObserver<WeaponSubCategory>
    {
        public WeaponSwitchedObserver(WeaponSwitchedObservable observer) : base (observer)
        {
        }
    }
}
