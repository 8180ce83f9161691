/*
 * An observable carrying an int payload, paired with StopNanoBeamObserver.
 */
using Svelto.Observer;

namespace Simulation
{
	public class StopNanoBeamObservable : Observable<int>
	{ }
}
