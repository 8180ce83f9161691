/*
 * Event channel for a weapon that does not fire, carrying an int value.
 */
using Svelto.ES;
using Svelto.Observer;

namespace Simulation
{
    public class WeaponNoFireObservable : Observable<int>
    {

    }
}
