/*
 * An object pool of plasma projectile behaviours, adding nothing to the base ObjectPool.
 */
using Svelto.Factories;

namespace Simulation
{
    public class PlasmaProjectileObjectPool : ObjectPool<PlasmaProjectileMonoBehaviour>
    {
    }
}
