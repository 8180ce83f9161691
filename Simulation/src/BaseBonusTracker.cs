/*
 * Counts, per machine id, how many cubes of each cube type pass through AccumulateBonus while
 * tracking is active, and returns the summed cost of those cubes. The counts are batched and sent
 * as one network event by UploadMachines. An upload happens in three cases: Tick's countdown runs
 * out, a caller forces it, or the world-switch callback finds no active world. Each upload also
 * clears the counts and restarts the countdown. Activate and Deactivate only gate counting;
 * pending counts can still be uploaded while tracking is off.
 */
using System.Collections;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.Ticker;

internal sealed class BaseBonusTracker : IDependencyAware, ITickable
{
    /// <summary>
    /// Maps machine id to an inner map from cube type id to the number of cubes of that type
    /// counted since the last upload.
    /// </summary>
    private Dictionary<int, Dictionary<uint, uint>> machines = new Dictionary<int, Dictionary<uint, uint>>();

    /// <summary>
    /// Starts at 0, so the first Tick after any count appears uploads at once. After that, each
    /// upload resets it to 5, in the same units as dt.
    /// </summary>
    private float nextUploadTime;

    private bool started;

    [Inject] internal IDispatchWorldSwitching WorldSwitchDispatcher { private get; set; }
    [Inject] internal NetworkSender EventSender { private get; set; }
    [Inject] public CubeCatalog CubeCostTable { private get; set; }

    void IDependencyAware.OnDependenciesInjected()
    {
        // StrikeMachine is an iterator, so its body runs only when the dispatcher iterates it. The
        // IsWorldActive check is therefore made at switch time, not here.
        WorldSwitchDispatcher.OnWorldIsSwitching.Add(StrikeMachine());
    }

    public void Tick(float dt)
    {
        // The countdown only runs while counts are pending, so idle time is not banked toward the
        // next upload.
        if (machines.Count > 0)
        {
            nextUploadTime -= dt;

            if (nextUploadTime <= 0)
            {
                UploadMachines();
            }
        }
    }

    public void Prepare()
    {
    }

    private IEnumerator StrikeMachine()
    {
        if (!WorldSwitcher.IsWorldActive && machines.Count > 0)
        {
            UploadMachines();
        }

        yield break;
    }

    public void Activate()
    {
        started = true;
    }

    public void Deactivate()
    {
        started = false;
    }

    public uint AccumulateBonus(int machineId, FasterList<Cube> cubes, bool force)
    {
        uint received = 0;

        // When tracking is off, the cubes are neither counted nor priced and 0 is returned. A
        // forced upload of earlier counts still happens.
        if (started)
        {
            received = IncreaseMachineCounter(cubes, machineId);
        }

        if (force)
        {
            if (machines.Count > 0)
            {
                UploadMachines();
            }
        }

        return received;
    }

    /// <summary>
    /// Uploads all the machine counters
    /// </summary>
    private void UploadMachines()
    {
        if (machines.Count > 0)
        {
            EventSender.SendEvent(NetworkEvents.NetworkEvent.DefendTheBaseBonusRequest, new NestedDictionaryPayload(machines));
        }

        // Clear counter
        machines.Clear();

        nextUploadTime = 5;
    }

    private uint IncreaseMachineCounter(FasterList<Cube> cubes, int machineId)
    {
        uint received = 0;

        // Each cube adds its cost and increments its type's counter, so duplicates all count. For
        // example, three cubes of one type costing 10 each return 30 and leave that type's counter
        // at 3.
        for (int i = 0; i < cubes.Count; i++)
        {
            Cube cube = cubes[i];

            uint type = cube.GetPersistentCubeData().cubeType.ID;

            received += CubeCostTable.GetCostForCubeType(cube.GetPersistentCubeData().cubeType);

            Dictionary<uint, uint> types = null;

            // The inner map for a machine is created lazily, on its first cube.
            if (!machines.TryGetValue(machineId, out types))
            {
                types = new Dictionary<uint, uint>();
                machines.Add(machineId, types);
            }

            if (!types.ContainsKey(type))
            {
                types.Add(type, 0);
            }

            types[type] += 1;
        }

        return received;
    }
}
