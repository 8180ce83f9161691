/*
 * Event channel signalling that a weapon is ready, carrying an int value.
 */
using Svelto.ES;
using Svelto.Observer;

namespace Simulation
{
    public class WeaponReadyObservable : Observable<int>
    {

    }
}
