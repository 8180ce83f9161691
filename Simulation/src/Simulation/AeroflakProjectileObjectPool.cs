/*
 * Object pool typed to AeroflakProjectileMonoBehaviour, adding nothing to ObjectPool.
 */
namespace Simulation
{
	public class AeroflakProjectileObjectPool : ObjectPool<AeroflakProjectileMonoBehaviour>
	{
	}
}
