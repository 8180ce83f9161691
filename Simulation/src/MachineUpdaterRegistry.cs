/*
 * Maps each machine id to at most one IMachineUpdater. SetUpdater replaces an existing entry,
 * RemoveUpdater ignores unknown ids, and GetUpdater returns null for an unknown id instead of
 * throwing.
 */
using System.Collections.Generic;

internal sealed class MachineUpdaterRegistry
{
    private Dictionary<int, IMachineUpdater> updaters = new Dictionary<int, IMachineUpdater>();

    public bool HasUpdater(int machineId)
    {
        return updaters.ContainsKey(machineId);
    }

    /// <summary>
    /// A null updater can be stored, which leaves HasUpdater true while GetUpdater returns null.
    /// </summary>
    public void SetUpdater(int machineId, IMachineUpdater updater)
    {
        if (!updaters.ContainsKey(machineId))
        {
            updaters.Add(machineId, updater);
        }
        else
        {
            updaters[machineId] = updater;
        }
    }

    public void RemoveUpdater(int machineId)
    {
        if (updaters.ContainsKey(machineId))
        {
            updaters.Remove(machineId);
        }
    }

    public IMachineUpdater GetUpdater(int machineId)
    {
        if (updaters.ContainsKey(machineId))
        {
            return updaters[machineId];
        }

        return null;
    }
}
