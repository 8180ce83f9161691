/*
 * A distinct observable type with no payload, paired with StatsLoadedObserver.
 */
using Svelto.Observer;

namespace Simulation
{
	public class StatsLoadedObservable : Observable
	{ }
}
