/*
 * Returns a projectile to its pool whenever this GameObject is disabled. SetPool and SetScript
 * must both be called first. OnDisable recycles by numeric id when one was given, and by pool name
 * otherwise.
 */
using Simulation;
using UnityEngine;

public class AeroflakProjectileAutoRecycleBehaviour : MonoBehaviour
{
    public void SetPool(AeroflakProjectileObjectPool pool)
    {
        // An id of -1 means no id, which sends OnDisable down the pool-name path.
        SetPool(pool, -1);
    }

    public void SetPool(AeroflakProjectileObjectPool pool, int projectileId)
    {
        _pool = pool;
        _id = projectileId;
    }

    /// <summary>
    /// This overload leaves _id unchanged, so an id set earlier still takes priority over the name
    /// in OnDisable.
    /// </summary>
    public void SetPool(AeroflakProjectileObjectPool pool, string poolName)
    {
        _pool = pool;
        _poolName = poolName;
    }

    public void SetScript(AeroflakProjectileMonoBehaviour script)
    {
        _projectileMonoBehaviour = script;
    }

    void OnDisable()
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

    private AeroflakProjectileObjectPool _pool;

    private AeroflakProjectileMonoBehaviour _projectileMonoBehaviour;

    private string _poolName;

    private int _id = -1;
}
