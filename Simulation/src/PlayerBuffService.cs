/*
 * Holds per-player buff data and applies it to cubes. Cubes assigned while their player already
 * has data are buffed at once, and the rest are queued until data arrives. Once the framework is
 * initialized, ApplyBuffs is subscribed to the framework events. Each ApplyBuffs call first pushes
 * current data to observers, then buffs and dequeues every pending cube whose player now has data.
 * Players without data read 1 from both buff getters.
 */
using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;

sealed class PlayerBuffService : IPlayerBuffs, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
    [Inject]
    public AltimeterManager FrameworkEvents { private get; set; }

    [Inject]
    public IServiceRequestFactory ServiceRequests { private get; set; }

    /// <summary>
    /// Setting data again for a player replaces the entry but does not re-buff cubes that were
    /// already buffed.
    /// </summary>
    Dictionary<int, PlayerBuffsData> _buffs = new Dictionary<int, PlayerBuffsData>();
    List<IBuffObserver> _observers = new List<IBuffObserver>();
    FasterList<PendingCubeBuff> _pendingCubes = new FasterList<PendingCubeBuff>();

    float IPlayerBuffs.GetBuffDuration(int playerId)
    {
        if (_buffs.ContainsKey(playerId))
        {
            return _buffs[playerId].healingBuff;
        }
        return 1f;
    }

    float IPlayerBuffs.GetBuffStrength(int playerId)
    {
        if (_buffs.ContainsKey(playerId))
        {
            return _buffs[playerId].damageBuff;
        }
        return 1f;
    }

    void IPlayerBuffs.SetBuffData(int playerId, PlayerBuffsData data)
    {
        _buffs[playerId] = data;
    }

    void IPlayerBuffs.AddBuffObserver(IBuffObserver observer)
    {
        _observers.Add(observer);
    }

    void IPlayerBuffs.AssignEntities(FasterList<Cube> cubes, int playerId)
    {
        // Queued cubes keep their current shields and health until a later ApplyBuffs finds data
        // for their player.
        if (!HasBuffs(playerId))
        {
            for (int i = 0; i < cubes.Count; i++)
            {
                PendingCubeBuff pending = new PendingCubeBuff(cubes[i], playerId);
                _pendingCubes.Add(pending);
            }
            return;
        }

        PlayerBuffsData data = _buffs[playerId];
        for (int i = 0; i < cubes.Count; i++)
        {
            ApplyBuff(cubes[i], ref data);
        }
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        FrameworkEvents.Subscribe(new Action(ApplyBuffs));
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        FrameworkEvents.Unsubscribe(new Action(ApplyBuffs));
    }

    public void ApplyBuffs()
    {
        NotifyObservers();
        ApplyPendingBuffs();
    }

    bool HasBuffs(int playerId)
    {
        if (_buffs.ContainsKey(playerId))
        {
            return true;
        }
        return false;
    }

    void ApplyBuff(Cube cube, ref PlayerBuffsData data)
    {
        // Multipliers scale the current values and are truncated toward zero: 15 shields at 1.5
        // give 22.
        float shields = cube.shields;
        shields *= data.shieldsBuff;
        cube.shields = (int)shields;

        float health = cube.maxHealth;
        health *= data.cubeHealthBuff;
        cube.maxHealth = (int)health;
        // Health is set to the new max, so a damaged cube returns to full health.
        cube.health = cube.maxHealth;
    }

    /// <summary>
    /// Pending entries are removed once buffed, so each cube receives the buff a single time.
    /// </summary>
    void ApplyPendingBuffs()
    {
        for (int i = 0; i < _pendingCubes.Count; i++)
        {
            int playerId = _pendingCubes[i].playerId;
            if (_buffs.ContainsKey(playerId))
            {
                PlayerBuffsData data = _buffs[playerId];
                ApplyBuff(_pendingCubes[i].cube, ref data);
                // Decrementing i after RemoveAt keeps the loop on the element that shifted into
                // this slot.
                _pendingCubes.RemoveAt(i);
                i--;
            }
        }
    }

    void NotifyObservers()
    {
        for (int i = 0; i < _observers.Count; i++)
        {
            // GetBuffCount's return value is used as the player id to look up; observers whose
            // player has no data are skipped.
            int playerId = _observers[i].GetBuffCount();
            if (_buffs.ContainsKey(playerId))
            {
                PlayerBuffsData data = _buffs[playerId];
                _observers[i].OnBuffChanged(data);
            }
        }
    }

    internal sealed class PendingCubeBuff
    {
        public Cube cube;
        public int playerId;

        internal PendingCubeBuff(Cube cube, int playerId)
        {
            this.cube = cube;
            this.playerId = playerId;
        }
    }
}
