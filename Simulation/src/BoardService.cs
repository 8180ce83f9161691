using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registry of the battle's root objects (machines, bases, towers) per target type: id to object and
/// object to id. Callers ask it under several names; each name is one of the two lookups.
/// </summary>
internal sealed class BoardService
{
    Dictionary<TargetType, Dictionary<int, GameObject>> objectById = new Dictionary<TargetType, Dictionary<int, GameObject>>(new TargetTypeComparer());
    Dictionary<TargetType, Dictionary<GameObject, int>> idByObject = new Dictionary<TargetType, Dictionary<GameObject, int>>(new TargetTypeComparer());

    public void RegisterObject(TargetType type, int id, GameObject gameObject)
    {
        Dictionary<int, GameObject> objects;
        if (!objectById.TryGetValue(type, out objects))
        {
            objects = objectById[type] = new Dictionary<int, GameObject>();
            idByObject[type] = new Dictionary<GameObject, int>();
        }
        GameObject previous;
        if (objects.TryGetValue(id, out previous))
        {
            idByObject[type].Remove(previous);
        }
        objects[id] = gameObject;
        idByObject[type][gameObject] = id;
    }

    public void Register(TargetType type, int id, GameObject gameObject)
    {
        RegisterObject(type, id, gameObject);
    }

    public void Unregister(TargetType type, int id)
    {
        Dictionary<int, GameObject> objects;
        GameObject gameObject;
        if (objectById.TryGetValue(type, out objects) && objects.TryGetValue(id, out gameObject))
        {
            objects.Remove(id);
            idByObject[type].Remove(gameObject);
        }
    }

    public bool HasTarget(TargetType type, GameObject gameObject)
    {
        Dictionary<GameObject, int> ids;
        return gameObject != null && idByObject.TryGetValue(type, out ids) && ids.ContainsKey(gameObject);
    }

    public bool IsRegistered(TargetType type, GameObject gameObject) { return HasTarget(type, gameObject); }
    public bool ContainsObject(TargetType type, GameObject gameObject) { return HasTarget(type, gameObject); }
    public bool IsExisting(TargetType type, GameObject gameObject) { return HasTarget(type, gameObject); }
    public bool IsEntityReferenceRegistered(TargetType type, GameObject gameObject) { return HasTarget(type, gameObject); }

    public int GetTargetId(TargetType type, GameObject gameObject)
    {
        return idByObject[type][gameObject];
    }

    /// <summary>
    /// -1 where the object is not a registered target (area hits find scenery too).
    /// </summary>
    public int FindTargetId(TargetType type, GameObject gameObject)
    {
        return HasTarget(type, gameObject) ? idByObject[type][gameObject] : -1;
    }

    public int GetObjectId(TargetType type, GameObject gameObject) { return GetTargetId(type, gameObject); }
    public int GetID(TargetType type, GameObject gameObject) { return GetTargetId(type, gameObject); }
    public int GetMachineId(TargetType type, GameObject gameObject) { return GetTargetId(type, gameObject); }
    public int GetMachineIdForRootObject(TargetType type, GameObject gameObject) { return GetTargetId(type, gameObject); }
    public int GetEntityMachineID(TargetType type, GameObject gameObject) { return GetTargetId(type, gameObject); }
    public int GetMachinePlayer(TargetType type, GameObject gameObject) { return GetTargetId(type, gameObject); }
    public int GetRootIndex(TargetType type, GameObject gameObject) { return GetTargetId(type, gameObject); }
    public int GetPlayerIDFromObject(TargetType type, GameObject gameObject) { return GetTargetId(type, gameObject); }
    public int GetReferenceIdFromRegisteredReference(TargetType type, GameObject gameObject) { return GetTargetId(type, gameObject); }

    public GameObject GetTargetObject(TargetType type, int id)
    {
        return objectById[type][id];
    }

    public GameObject GetRegisteredObject(TargetType type, int id) { return GetTargetObject(type, id); }
    public GameObject GetGroupRoot(TargetType type, int id) { return GetTargetObject(type, id); }
    public GameObject GetMachineObject(TargetType type, int id) { return GetTargetObject(type, id); }
    public GameObject GetPlayerObject(TargetType type, int id) { return GetTargetObject(type, id); }
}
