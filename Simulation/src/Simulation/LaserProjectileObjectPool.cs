/*
 * Object pool typed to LaserProjectileMonoBehaviour, adding nothing to ObjectPool.
 */
namespace Simulation
{
	public class LaserProjectileObjectPool : ObjectPool<LaserProjectileMonoBehaviour>
	{
	}
}
