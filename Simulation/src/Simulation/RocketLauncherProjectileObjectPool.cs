/*
 * A pool of RocketLauncherProjectileMonoBehaviour instances, with all behaviour inherited from
 * ObjectPool.
 */
using Svelto.ES;

namespace Simulation
{
    public class RocketLauncherProjectileObjectPool:ObjectPool<RocketLauncherProjectileMonoBehaviour>
    {
    }
}
