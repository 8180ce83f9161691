using Svelto.Observer;

/// <summary>
/// Typed observable that FireCommand dispatches FiringInfo through.
/// </summary>
internal sealed class FiringObservable : Observable<Simulation.FiringInfo>
{
}
