/*
 * Keeps, for each target type, a two-way map between child ids and parent ids, plus a separate
 * per-type store of int values. Register creates the per-type tables on first use and keeps the
 * child-to-parent and parent-to-children maps in step. RemoveChildren drops a parent and its
 * children's lookups, and GetValue reads a child's parent. The static helpers give child indices
 * in a binary tree stored from index 1, where node i has children 2i and 2i+1.
 */
using System.Collections.Generic;

internal sealed class TargetHierarchyMap
{
    /// <summary>
    /// parentByChild, childrenByParent and knownParents are created together in Register, so a type
    /// present in one of them is present in all three. storedValues is filled separately by
    /// SetStored.
    /// </summary>
    System.Collections.Generic.Dictionary<TargetType, System.Collections.Generic.Dictionary<int, int>> parentByChild = new System.Collections.Generic.Dictionary<TargetType, System.Collections.Generic.Dictionary<int, int>>(new TargetTypeComparer());

    System.Collections.Generic.Dictionary<TargetType, System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>>> childrenByParent = new System.Collections.Generic.Dictionary<TargetType, System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>>>(new TargetTypeComparer());

    System.Collections.Generic.Dictionary<TargetType, System.Collections.Generic.Dictionary<int, int>> storedValues = new System.Collections.Generic.Dictionary<TargetType, System.Collections.Generic.Dictionary<int, int>>(new TargetTypeComparer());

    /// <summary>
    /// Records each child's latest parent. Unlike parentByChild, it is not cleared by
    /// RemoveChildren.
    /// </summary>
    System.Collections.Generic.Dictionary<TargetType, System.Collections.Generic.Dictionary<int, int>> knownParents = new System.Collections.Generic.Dictionary<TargetType, System.Collections.Generic.Dictionary<int, int>>(new TargetTypeComparer());

    public void Register(TargetType type, int parentId, int childId)
    {
        Dictionary <int, int> player;
        Dictionary<int, List<int>> boltEntityKeys;

        if (!parentByChild.TryGetValue(type, out player))
        {
            player = parentByChild[type] = new Dictionary<int, int>();
            childrenByParent[type] = new Dictionary<int, List<int>>();
            knownParents[type] = new Dictionary<int, int>();
        }

        boltEntityKeys = childrenByParent[type];

        // Registering a child again under a new parent overwrites the lookup and takes the id out
        // of the old parent's list.
        int oldParent;
        List<int> oldList;
        if (player.TryGetValue(childId, out oldParent) && boltEntityKeys.TryGetValue(oldParent, out oldList))
        {
            oldList.Remove(childId);
        }
        // For example, registering child 5 under 1 and then under 2 leaves 5 mapped to 2, and
        // parent 1 keeps an empty list. Registering the same pair twice leaves one entry in the
        // list, because the old copy is removed first.
        player[childId] = parentId;
        knownParents[type][childId] = parentId;

        if (!boltEntityKeys.ContainsKey(parentId))
        {
            boltEntityKeys.Add(parentId, new List<int>());
        }

        boltEntityKeys[parentId].Add(childId);
    }

    /// <summary>
    /// Expects the type and parent to be registered, since the indexers throw KeyNotFoundException
    /// otherwise. The children lose their parentByChild entries but keep their knownParents
    /// entries.
    /// </summary>
    public void RemoveChildren(TargetType type, int parentId)
    {
        var entityKeysInPlayers = childrenByParent[type];
        var players = parentByChild[type];

        var entities = entityKeysInPlayers[parentId];
        foreach (var key in entities)
        {
            players.Remove(key);
        }

        entityKeysInPlayers.Remove(parentId);
    }

    public bool Contains(TargetType type, int childId)
    {
        System.Collections.Generic.Dictionary<int, int> parents;
        if (parentByChild.TryGetValue(type, out parents))
        {
            return parents.ContainsKey(childId);
        }
        return false;
    }

    /// <summary>
    /// Returns a read-only wrapper over the live list, so later Register calls show through it.
    /// Throws if the type or parent is unknown.
    /// </summary>
    public IList<int> GetChildren(TargetType type, int parentId)
    {
        var entities = childrenByParent[type][parentId];
        return entities.AsReadOnly();
    }

    /// <summary>
    /// The returned value is read from parentByChild only, so the child must currently be
    /// registered there. knownParents only affects whether the error is logged.
    /// </summary>
    public int GetValue(TargetType type, int childId)
    {
        if (!parentByChild[type].ContainsKey(childId) && !knownParents[type].ContainsKey(childId))
        {
            RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700078296), childId.ToString(), UnityEngine.StackTraceUtility.ExtractStackTrace(), null);
        }
        return parentByChild[type][childId];
    }

    public void SetStored(TargetType type, int key, int value)
    {
        System.Collections.Generic.Dictionary<int, int> stored;
        if (!storedValues.TryGetValue(type, out stored))
        {
            System.Collections.Generic.Dictionary<int, int> created;
            created = new System.Collections.Generic.Dictionary<int, int>();
            storedValues[type] = created;
            stored = created;
        }
        // Overwrites any earlier value stored for the key.
        stored[key] = value;
    }

    public int GetStored(TargetType type, int key)
    {
        // Throws if the type or key was never stored.
        return storedValues[type][key];
    }

    public int CountStored(TargetType type)
    {
        System.Collections.Generic.Dictionary<int, int> stored;
        if (storedValues.TryGetValue(type, out stored))
        {
            return stored.Count;
        }
        return 0;
    }

    /// <summary>
    /// For example, with indices counted from 1, node 3 has children 6 and 7.
    /// </summary>
    public static int GetLeftChild(int index)
    {
        return index * 2;
    }

    public static int GetRightChild(int index)
    {
        return index * 2 + 1;
    }

    public static bool IsLeftChild(int parent, int child)
    {
        return child == GetLeftChild(parent);
    }
}
