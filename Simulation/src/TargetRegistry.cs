using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// Tracks the group of each target, per target type. It keeps the current members of each group and
/// the initial members, and caches every target outside the local player's group.
/// </summary>
internal sealed class TargetRegistry
{
    private bool hasPlayerId;
    private int playerId;
    private Action readyCallbacks;
    /// <summary>
    /// All four maps are created together in AddTarget, so a type key present in one is present in
    /// all of them.
    /// </summary>
    private Dictionary<TargetType, Dictionary<int, int>> groupByTarget = new Dictionary<TargetType, Dictionary<int, int>>(new TargetTypeComparer());
    private Dictionary<TargetType, Dictionary<int, List<int>>> targetsByGroup = new Dictionary<TargetType, Dictionary<int, List<int>>>(new TargetTypeComparer());
    private Dictionary<TargetType, Dictionary<int, List<int>>> initialTargetsByGroup = new Dictionary<TargetType, Dictionary<int, List<int>>>(new TargetTypeComparer());
    private Dictionary<TargetType, List<int>> otherTargets = new Dictionary<TargetType, List<int>>(new TargetTypeComparer());

    internal int GetPlayerId()
    {
        return this.playerId;
    }

    public bool IsReady()
    {
        return this.hasPlayerId;
    }

    public bool HasTargets()
    {
        // This becomes true after the first AddTarget and stays true even after all targets are
        // removed.
        return this.targetsByGroup.Count != 0 && this.groupByTarget.Count != 0;
    }

    public void SetPlayerId(int id)
    {
        this.hasPlayerId = true;
        this.playerId = id;
    }

    public bool IsPlayer(TargetType type, int targetId)
    {
        return type == TargetType.Player && this.IsReady() && targetId == this.GetPlayerId();
    }

    public void AddTarget(TargetType type, int targetId, int group)
    {
        if (!this.groupByTarget.ContainsKey(type))
        {
            this.groupByTarget[type] = new Dictionary<int, int>();
            this.targetsByGroup[type] = new Dictionary<int, List<int>>();
            this.initialTargetsByGroup[type] = new Dictionary<int, List<int>>();
            this.otherTargets[type] = new List<int>();
        }
        // Dictionary.Add throws on a duplicate targetId. Use MoveTarget to change a target's
        // group.
        this.groupByTarget[type].Add(targetId, group);
        if (!this.targetsByGroup[type].ContainsKey(group))
        {
            this.targetsByGroup[type].Add(group, new List<int>());
            this.initialTargetsByGroup[type].Add(group, new List<int>());
        }
        this.targetsByGroup[type][group].Add(targetId);
        // The initial lists are only ever appended to, so CountRemoved can compare against them.
        this.initialTargetsByGroup[type][group].Add(targetId);
        this.RefreshOtherTargets(type);
        // Ready callbacks queued before the player id was set fire on the first AddTarget after
        // SetPlayerId, not when SetPlayerId itself runs.
        if (this.IsReady() && this.readyCallbacks != null)
        {
            this.readyCallbacks();
            this.readyCallbacks = null;
        }
    }

    public void MoveTarget(TargetType type, int targetId, int group)
    {
        // This throws if the type was never added.
        if (this.groupByTarget[type].ContainsKey(targetId))
        {
            int key = this.groupByTarget[type][targetId];
            if (this.targetsByGroup[type].ContainsKey(key))
            {
                this.targetsByGroup[type][key].Remove(targetId);
            }
        }
        if (!this.targetsByGroup[type].ContainsKey(group))
        {
            // The initial membership map gets no entry here, so calling CountRemoved on a group
            // first created by MoveTarget throws.
            this.targetsByGroup[type][group] = new List<int>();
        }
        this.targetsByGroup[type][group].Add(targetId);
        this.groupByTarget[type][targetId] = group;
        this.RefreshOtherTargets(type);
    }

    public void RemoveTarget(TargetType type, int targetId)
    {
        this.targetsByGroup[type][this.groupByTarget[type][targetId]].Remove(targetId);
        this.groupByTarget[type].Remove(targetId);
        this.RefreshOtherTargets(type);
    }

    public int GetGroup(TargetType type, int targetId)
    {
        return this.groupByTarget[type][targetId];
    }

    public int GetOtherGroup(TargetType type, int targetId)
    {
        // Returns the group of the first entry that differs from the target's own group, or -1 if
        // all targets share one group. Dictionary enumeration order decides which group is picked.
        int result = -1;
        Dictionary<int, int>.Enumerator enumerator = this.groupByTarget[type].GetEnumerator();
        while (enumerator.MoveNext() && result == -1)
        {
            if (this.groupByTarget[type][targetId] != enumerator.Current.Value)
            {
                result = enumerator.Current.Value;
            }
        }
        return result;
    }

    public bool IsSameGroupAsPlayer(TargetType type, int targetId)
    {
        return this.IsReady() && this.groupByTarget[type][targetId] == this.groupByTarget[TargetType.Player][this.GetPlayerId()];
    }

    public bool IsPlayerGroup(int group)
    {
        return this.IsReady() && this.groupByTarget[TargetType.Player][this.GetPlayerId()] == group;
    }

    public List<int> GetOtherTargets(TargetType type)
    {
        // An empty cached list is rebuilt on demand, because it could have been left empty when
        // targets were added before the player id was known.
        if (!this.hasPlayerId || this.otherTargets[type].Count > 0)
        {
            return this.otherTargets[type];
        }
        this.RefreshOtherTargets(type);
        return this.otherTargets[type];
    }

    public int GetPlayerGroup()
    {
        return this.groupByTarget[TargetType.Player][this.GetPlayerId()];
    }

    public int[] GetOtherGroups()
    {
        List<int> list = new List<int>();
        int playerGroup = this.groupByTarget[TargetType.Player][this.GetPlayerId()];
        Dictionary<int, int>.Enumerator enumerator = this.groupByTarget[TargetType.Player].GetEnumerator();
        while (enumerator.MoveNext())
        {
            // A group is added once for each player in it, so the result can contain repeats.
            int value = enumerator.Current.Value;
            if (value != playerGroup)
            {
                list.Add(value);
            }
        }
        return list.ToArray();
    }

    public ReadOnlyCollection<int> GetTargetsInGroup(TargetType type, int group)
    {
        return this.targetsByGroup[type][group].AsReadOnly();
    }

    public int CountTargetsInGroup(TargetType type, int group)
    {
        if (this.targetsByGroup.ContainsKey(type) && this.targetsByGroup[type].ContainsKey(group))
        {
            return this.targetsByGroup[type][group].Count;
        }
        return 0;
    }

    /// <summary>
    /// Empty groups are skipped. It returns false, with group set to the last group seen, as soon
    /// as a second non-empty group is found.
    /// </summary>
    public bool TryGetSoleGroup(TargetType type, out int group)
    {
        int num = 0;
        group = -1;
        using (Dictionary<int, List<int>>.Enumerator enumerator = this.targetsByGroup[type].GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, List<int>> current = enumerator.Current;
                if (current.Value.Count > 0)
                {
                    num++;
                    group = current.Key;
                    if (num > 1)
                    {
                        return false;
                    }
                }
            }
        }
        return num == 1;
    }

    public int CountRemoved(TargetType type, int group)
    {
        int count = this.targetsByGroup[type][group].Count;
        int count2 = this.initialTargetsByGroup[type][group].Count;
        // Example: 5 initial members with 3 now present gives 2. Targets moved in from other
        // groups lower this value.
        return count2 - count;
    }

    public void OnReady(Action callback)
    {
        if (this.IsReady())
        {
            callback();
            return;
        }
        this.readyCallbacks = (Action)Delegate.Combine(this.readyCallbacks, callback);
    }

    /// <summary>
    /// This needs the local player already added under TargetType.Player, or the lookup throws.
    /// </summary>
    private void RefreshOtherTargets(TargetType type)
    {
        if (!this.hasPlayerId)
        {
            return;
        }
        this.otherTargets[type].Clear();
        int playerGroup = this.groupByTarget[TargetType.Player][this.GetPlayerId()];
        using (Dictionary<int, List<int>>.Enumerator enumerator = this.targetsByGroup[type].GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, List<int>> current = enumerator.Current;
                if (current.Key != playerGroup)
                {
                    this.otherTargets[type].AddRange(current.Value);
                }
            }
        }
    }
}
