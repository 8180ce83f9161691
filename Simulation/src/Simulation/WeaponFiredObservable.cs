/*
 * Event channel raised when a weapon fires, carrying a float value.
 */
using Svelto.Observer;

namespace Simulation
{
    public class WeaponFiredObservable : Observable<float>
    {
    }
}
