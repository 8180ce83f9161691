/*
 * Observer bound at construction to a FirePressedObservable and its int values.
 */
using Svelto.Observer;

namespace Simulation
{
    public class FirePressedObserver : IntraNamespacesObserver<int>
    {
        public FirePressedObserver(FirePressedObservable observable)
			: base(observable)
        {
        }
    }
}
