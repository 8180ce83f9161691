/*
 * Returns a plasma projectile to its object pool whenever its GameObject is disabled. The pool's
 * owner must call one SetPool overload and SetScript first. OnDisable then recycles by numeric id
 * if one was given, and by pool name otherwise.
 */
using Simulation;
using UnityEngine;

public class PlasmaProjectileAutoRecycleBehaviour : MonoBehaviour
{
	private PlasmaProjectileObjectPool _pool;

	private int _id = -1;

	private PlasmaProjectileMonoBehaviour _projectileMonoBehaviour;

	private string _poolName;

	public void SetPool(PlasmaProjectileObjectPool pool)
	{
		SetPool(pool, -1);
	}

	public void SetPool(PlasmaProjectileObjectPool pool, int id)
	{
		_pool = pool;
		_id = id;
	}

	public void SetPool(PlasmaProjectileObjectPool pool, string poolName)
	{
		_pool = pool;
		_poolName = poolName;
	}

	public void SetScript(PlasmaProjectileMonoBehaviour pmb)
	{
		_projectileMonoBehaviour = pmb;
	}

	private void OnDisable()
	{
		// -1 is the value the one-argument overload stores, so that path recycles by name.
		// SetPool(pool, poolName) does not reset _id, so an id set earlier still wins.
		if (_id != -1)
		{
			_pool.Recycle(_projectileMonoBehaviour, _id);
		}
		else
		{
			_pool.Recycle(_projectileMonoBehaviour, _poolName);
		}
	}
}
