/*
 * When its object is disabled, hands the projectile script back to its pool. It recycles by
 * numeric id when one was given, and by pool name otherwise.
 */
using Simulation;
using UnityEngine;

public class LaserProjectileAutoRecycleBehaviour : MonoBehaviour
{
	private LaserProjectileObjectPool _pool;
	private LaserProjectileMonoBehaviour _projectileMonoBehaviour;
	private string _poolName;
    private int _id = -1;

    public void SetPool(LaserProjectileObjectPool pool)
	{
        // A -1 id sends recycling down the name path.
        SetPool(pool, -1);
	}

    public void SetPool(LaserProjectileObjectPool pool, int id)
    {
        _pool = pool;
        _id = id;
    }

    /// <summary>
    /// This overload does not reset _id, so a numeric id set earlier still takes priority in
    /// OnDisable.
    /// </summary>
    public void SetPool(LaserProjectileObjectPool pool, string name)
	{
		_pool = pool;
		_poolName = name;
	}

	public void SetScript(LaserProjectileMonoBehaviour script)
	{
		_projectileMonoBehaviour = script;
	}

	private void OnDisable()
	{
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
