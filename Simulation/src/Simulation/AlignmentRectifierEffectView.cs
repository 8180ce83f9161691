/*
 * The alignment rectifier's effect object. SetSize scales it to the machine; Play starts its
 * particle systems and remembers the pool it came from; Stop ends them, detaches the object and
 * gives it back to that pool.
 */
using UnityEngine;

namespace Simulation
{
	public sealed class AlignmentRectifierEffectView : MonoBehaviour
	{
		GameObjectPool _pool;

		public void SetSize(float size)
		{
			transform.localScale = Vector3.one * size;
		}

		public void Play(GameObjectPool pool, AlignmentRectifierData data)
		{
			_pool = pool;
			ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
			for (int i = 0; i < systems.Length; i++)
			{
				systems[i].Play(true);
			}
		}

		public void Stop()
		{
			ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
			for (int i = 0; i < systems.Length; i++)
			{
				systems[i].Stop(true);
			}
			transform.parent = null;
			gameObject.SetActive(false);
			if (_pool != null)
			{
				_pool.Recycle(gameObject);
				_pool = null;
			}
		}
	}
}
