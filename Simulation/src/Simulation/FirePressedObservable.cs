/*
 * Observable carrying an int, used for fire-press notifications.
 */
using Svelto.Observer;

namespace Simulation
{
    public class FirePressedObservable : Observable<int>
    {
    }
}
