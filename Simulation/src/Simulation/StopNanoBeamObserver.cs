/*
 * An IntraNamespacesObserver of int values, bound to a StopNanoBeamObservable when it is
 * constructed.
 */
using Svelto.Observer;

namespace Simulation
{
	public class StopNanoBeamObserver : IntraNamespacesObserver<int>
	{
		public StopNanoBeamObserver(StopNanoBeamObservable observable) : base(observable) { }
	}
}
