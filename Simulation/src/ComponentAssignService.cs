using System.Collections.Generic;

/// <summary>
/// Holds the collider cache assigned to each spawned target (machine, fusion tower), per target
/// type. Callers ask it under several names; each name is one of the three operations.
/// </summary>
internal sealed class ComponentAssignService
{
    Dictionary<TargetType, Dictionary<int, PhysicsColliderCache>> assigned = new Dictionary<TargetType, Dictionary<int, PhysicsColliderCache>>(new TargetTypeComparer());

    public void Assign(TargetType type, int id, PhysicsColliderCache colliderCache)
    {
        Dictionary<int, PhysicsColliderCache> caches;
        if (!assigned.TryGetValue(type, out caches))
        {
            caches = assigned[type] = new Dictionary<int, PhysicsColliderCache>();
        }
        caches[id] = colliderCache;
    }

    public void AssignColliderCache(TargetType type, int id, PhysicsColliderCache colliderCache) { Assign(type, id, colliderCache); }

    public void Unassign(TargetType type, int id)
    {
        Dictionary<int, PhysicsColliderCache> caches;
        if (assigned.TryGetValue(type, out caches))
        {
            caches.Remove(id);
        }
    }

    public PhysicsColliderCache GetAssigned(TargetType type, int id)
    {
        return assigned[type][id];
    }

    public PhysicsColliderCache GetAssignedCache(TargetType type, int id) { return GetAssigned(type, id); }
    public PhysicsColliderCache GetColliderCache(TargetType type, int id) { return GetAssigned(type, id); }
    public PhysicsColliderCache GetAssignedComponent(TargetType type, int id) { return GetAssigned(type, id); }
}
