/*
 * Returns a rocket projectile to its pool when this object is disabled, recycling it by numeric id
 * or, failing that, by pool name. SetPool and SetScript must both be called before the first
 * disable, since OnDisable uses the pool and the script.
 */
using Simulation;
using UnityEngine;

public class RocketLauncherProjectileAutoRecycleBehaviour : MonoBehaviour
{
    private RocketLauncherProjectileObjectPool _pool;
    private RocketLauncherProjectileMonoBehaviour _projectileMonoBehaviour;
    private string _poolName;
    /// <summary>
    /// -1 means no id, which makes OnDisable recycle by name.
    /// </summary>
    private int _id = -1;
        
    public void SetPool(RocketLauncherProjectileObjectPool pool)
    {
        // Resets the id to -1, so recycling falls back to whatever name was last set.
        SetPool(pool, -1);
    }

    public void SetPool(RocketLauncherProjectileObjectPool pool, int id)
    {
        _pool = pool;
        _id = id;
    }

    /// <summary>
    /// Leaves _id untouched, so an id set earlier still takes precedence over this name.
    /// </summary>
    public void SetPool(RocketLauncherProjectileObjectPool pool, string name)
    {
        _pool = pool;
        _poolName = name;
    }

    public void SetScript(RocketLauncherProjectileMonoBehaviour script)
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
