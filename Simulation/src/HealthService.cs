/*
 * The health of every machine and building in the battle. Entities are added with their full
 * health; damage taken lowers it (never below 0). Listeners hear when an entity is added (with its
 * owner), when one's health is first known, when damage is about to be dealt (with the damage
 * beyond the health left, the overkill) and when health changes. AddHealthAddedListener/RemoveHealthAddedListener add and remove a
 * health-added listener, AddTargetAddedListener/RemoveTargetAddedListener one that hears the added entity as a target with its health (the
 * service knows no ownership or spawn context, so the target carries neither), AddHealthDeltaListener/RemoveHealthDeltaListener one that
 * hears each change as the health lost (negative) and the game time.
 */
using System;
using System.Collections.Generic;

internal sealed class HealthService
{
    public event Action<int, int> OnEntityAdded;
    public event Action<int, int, int, TargetType> OnBeginTryDealDamageToEntity;

    public void AddHealthAddedListener(Action<int, int> listener)
    {
        _healthAdded += listener;
    }

    public void RemoveHealthAddedListener(Action<int, int> listener)
    {
        _healthAdded -= listener;
    }

    public void AddHealthDeltaListener(Action<TargetType, int, int, float> listener)
    {
        _healthDelta += listener;
    }

    public void RemoveHealthDeltaListener(Action<TargetType, int, int, float> listener)
    {
        _healthDelta -= listener;
    }

    public void AddTargetAddedListener(Action<TargetChangedEvent, int> listener)
    {
        _targetAdded += listener;
    }

    public void RemoveTargetAddedListener(Action<TargetChangedEvent, int> listener)
    {
        _targetAdded -= listener;
    }

    public void RegisterToHealthComponentForChanges(Action<int, int, int, TargetType> listener)
    {
        _healthChanged += listener;
    }

    public void UnregisterToHealthComponentForChanges(Action<int, int, int, TargetType> listener)
    {
        _healthChanged -= listener;
    }

    public void AddEntity(TargetType targetType, int entityId, int ownerId, int health)
    {
        GetEntities(targetType)[entityId] = new EntityHealth { current = health, full = health };

        if (OnEntityAdded != null)
            OnEntityAdded(entityId, ownerId);
        if (_healthAdded != null)
            _healthAdded(entityId, health);
        if (_targetAdded != null)
            _targetAdded(new TargetChangedEvent(entityId, ownerId, false, targetType, null, null), health);
    }

    public void DealDamage(TargetType targetType, int shooterId, int targetId, int damage)
    {
        EntityHealth health;
        if (GetEntities(targetType).TryGetValue(targetId, out health) == false)
            return;

        if (OnBeginTryDealDamageToEntity != null)
            OnBeginTryDealDamageToEntity(shooterId, targetId, Math.Max(0, damage - health.current), targetType);

        int before = health.current;
        health.current = Math.Max(0, health.current - damage);
        if (_healthChanged != null)
            _healthChanged(shooterId, targetId, health.current, targetType);
        if (_healthDelta != null)
            _healthDelta(targetType, targetId, health.current - before, UnityEngine.Time.time);
    }

    /// <summary>
    /// The share of its full health an entity has left, from 0 to 1; 0 for an entity not added.
    /// </summary>
    public float GetHealthPercentageRatio(TargetType targetType, int entityId)
    {
        EntityHealth health;
        if (GetEntities(targetType).TryGetValue(entityId, out health) == false || health.full <= 0)
            return 0f;

        return (float)health.current / health.full;
    }

    Dictionary<int, EntityHealth> GetEntities(TargetType targetType)
    {
        Dictionary<int, EntityHealth> entities;
        if (_entities.TryGetValue(targetType, out entities) == false)
        {
            entities = new Dictionary<int, EntityHealth>();
            _entities.Add(targetType, entities);
        }

        return entities;
    }

    sealed class EntityHealth
    {
        public int current;
        public int full;
    }

    Action<int, int> _healthAdded;
    Action<int, int, int, TargetType> _healthChanged;
    Action<TargetType, int, int, float> _healthDelta;
    Action<TargetChangedEvent, int> _targetAdded;
    readonly Dictionary<TargetType, Dictionary<int, EntityHealth>> _entities = new Dictionary<TargetType, Dictionary<int, EntityHealth>>();
}
