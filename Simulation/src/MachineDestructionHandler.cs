/*
 * Destroys the scene object of a removed machine when the state registry does not identify it as a
 * player. It subscribes to entity-removed events once its injected services are set and
 * unsubscribes when the framework shuts down. On each removal it maps the machine id to a stored
 * id, releases that machine's colliders and then destroys its game object.
 */
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

internal sealed class MachineDestructionHandler : IDependencyAware, IWaitForFrameworkDestruction
{
    [Inject]
    public TargetHierarchyMap MachineIdProvider { private get; set; }

    [Inject]
    public EntityEventHub MachineDestroyedEvents { private get; set; }

    [Inject]
    public BoardService MachineViewProvider { private get; set; }

    [Inject]
    public TargetRegistry MachineStateProvider { private get; set; }

    [Inject]
    public ComponentAssignService MachineComponentProvider { private get; set; }

    void IDependencyAware.OnDependenciesInjected()
    {
        // Subscription waits for injection because the event hub is itself an injected property.
        MachineDestroyedEvents.SubscribeEntityRemoved(OnEntityRemoved);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        MachineDestroyedEvents.UnsubscribeEntityRemoved(OnEntityRemoved);
    }

    void OnEntityRemoved(int machineId)
    {
        // Machines for which IsPlayer returns true are skipped entirely.
        if (!MachineStateProvider.IsPlayer(TargetType.Player, machineId))
        {
            int storedId = MachineIdProvider.GetStored(TargetType.Player, machineId);
            GameObject machineObject = MachineViewProvider.GetMachineObject(TargetType.Player, storedId);
            // Colliders are released before Destroy, which Unity carries out at the end of the
            // frame.
            MachineComponentProvider.GetAssignedComponent(TargetType.Player, storedId).ReleaseColliders();
            UnityEngine.Object.Destroy(machineObject);
        }
    }
}
