using System.Collections;
using System.Collections.Generic;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Tasks;
using UnityEngine;

/// <summary>
/// Builds the battle's shields from their prefab and keeps the closed ones, per prefab name, for the
/// next shield placed. A shield becomes an entity (as the projectile spawner builds its shots) the
/// first time it is taken, a frame later: the engines group shields under their owner when they are
/// added, and the taker sets the owner after GetShield.
/// </summary>
internal sealed class ShieldEntityFactory : IShieldEntityPool
{
    [Inject]
    internal IGameObjectFactory GameObjectFactory { private get; set; }

    [Inject]
    internal Svelto.ES.UnityEnginesRoot UnityRoot { private get; set; }

    readonly Dictionary<string, Stack<Simulation.ShieldEntity>> _pools = new Dictionary<string, Stack<Simulation.ShieldEntity>>();
    readonly HashSet<Simulation.ShieldEntity> _entities = new HashSet<Simulation.ShieldEntity>();

    public void PreallocateShields(string prefabName, int count)
    {
        for (int i = 0; i < count; i++)
        {
            Simulation.ShieldEntity shield = Build(prefabName);
            shield.gameObject.SetActive(false);
            Recycle(shield, prefabName);
        }
    }

    public Simulation.ShieldEntity GetShield(string prefabName)
    {
        Stack<Simulation.ShieldEntity> pool;
        Simulation.ShieldEntity shield = _pools.TryGetValue(prefabName, out pool) && pool.Count > 0 ? pool.Pop() : Build(prefabName);
        if (_entities.Add(shield))
        {
            TaskRunner.Instance.Run(BuildEntity(shield.gameObject));
        }
        return shield;
    }

    IEnumerator BuildEntity(GameObject shield)
    {
        yield return null;
        UnityRoot.BuildEntity(shield.GetInstanceID(), shield);
    }

    public void Recycle(Simulation.ShieldEntity shield, string poolName)
    {
        Stack<Simulation.ShieldEntity> pool;
        if (!_pools.TryGetValue(poolName, out pool))
        {
            pool = _pools[poolName] = new Stack<Simulation.ShieldEntity>();
        }
        pool.Push(shield);
    }

    Simulation.ShieldEntity Build(string prefabName)
    {
        return GameObjectFactory.Build(prefabName).GetComponent<Simulation.ShieldEntity>();
    }
}
