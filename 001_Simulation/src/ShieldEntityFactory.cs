using System.Collections.Generic;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Builds the battle's shield entities from their prefab (each an entity, as the projectile spawner
/// builds its shots) and keeps the closed ones, per prefab name, for the next shield placed.
/// </summary>
internal sealed class ShieldEntityFactory : IShieldEntityPool
{
    [Inject]
    internal IGameObjectFactory GameObjectFactory { private get; set; }

    [Inject]
    internal Svelto.ES.UnityEnginesRoot UnityRoot { private get; set; }

    readonly Dictionary<string, Stack<Simulation.ShieldEntity>> _pools = new Dictionary<string, Stack<Simulation.ShieldEntity>>();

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
        if (_pools.TryGetValue(prefabName, out pool) && pool.Count > 0)
        {
            return pool.Pop();
        }
        return Build(prefabName);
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
        GameObject shield = GameObjectFactory.Build(prefabName);
        UnityRoot.BuildEntity(shield.GetInstanceID(), shield);
        return shield.GetComponent<Simulation.ShieldEntity>();
    }
}
