/*
 * Object pool typed to NanoProjectileMonoBehaviour, adding no members.
 */
using UnityEngine;


namespace Simulation
{
	public class NanoProjectileObjectPool : ObjectPool<NanoProjectileMonoBehaviour>
	{
	}
}
