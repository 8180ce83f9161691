/*
 * Observable carrying the hits other machines' shots make, rebuilt locally from the network's fire
 * messages.
 */
using Simulation;
using Svelto.Observer;

internal sealed class HitEventDispatcher : Observable<HitInfo>
{
}
