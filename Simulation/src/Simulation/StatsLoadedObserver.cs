/*
 * An observer bound to a StatsLoadedObservable through its constructor, carrying no payload.
 */
namespace Simulation
{
	public class StatsLoadedObserver : Svelto.Observer.Observer
	{
		public StatsLoadedObserver(StatsLoadedObservable observable) : base(observable) { }
	}
}
