/*
 * Reports the first radar detection and the first spotting of each entity to the network. After
 * injection it creates its two record sets and subscribes to the radar notifier and the spotting
 * service. It unsubscribes from both when the framework is destroyed. Each handler filters the
 * event, and a HashSet add lets only the first event per id send a request. OnEntityRemoved clears
 * both records for an id, so a later event sends again.
 */
using System.Collections.Generic;
using Svelto.Context;

internal sealed class RadarSpottingTracker : IDependencyAware, IWaitForFrameworkDestruction
{
    /// <summary>
    /// Created in OnDependenciesInjected, like spotted, so both exist only after injection has
    /// finished.
    /// </summary>
    private HashSet<int> radarDetected;

    private HashSet<int> spotted;

    private NetworkSender networkSender;

    private JammerManager jammerManager;

    private CubeEnemyRadarNotifier radarNotifier;

    private TargetRegistry targetRegistry;

    private TargetHierarchyMap targetHierarchyMap;

    private EventBusService eventBusService;

    /// <summary>
    /// Initialised at declaration, so IgnoreEntity and UnignoreEntity work before injection. It
    /// filters radar detections only, not spottings.
    /// </summary>
    private HashSet<int> ignored = new HashSet<int>();

    [Svelto.IoC.Inject]
    internal NetworkSender EventBus
    {
        private get
        {
            return networkSender;
        }
        set
        {
            networkSender = value;
        }
    }

    [Svelto.IoC.Inject]
    internal JammerManager SpottingState
    {
        private get
        {
            return jammerManager;
        }
        set
        {
            jammerManager = value;
        }
    }

    [Svelto.IoC.Inject]
    internal CubeEnemyRadarNotifier RadarService
    {
        private get
        {
            return radarNotifier;
        }
        set
        {
            radarNotifier = value;
        }
    }

    [Svelto.IoC.Inject]
    internal TargetRegistry TargetRules
    {
        private get
        {
            return targetRegistry;
        }
        set
        {
            targetRegistry = value;
        }
    }

    [Svelto.IoC.Inject]
    internal TargetHierarchyMap OwnerResolver
    {
        private get
        {
            return targetHierarchyMap;
        }
        set
        {
            targetHierarchyMap = value;
        }
    }

    [Svelto.IoC.Inject]
    internal EventBusService SpottingService
    {
        private get
        {
            return eventBusService;
        }
        set
        {
            eventBusService = value;
        }
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // The same method groups are passed as in OnDependenciesInjected, so delegate equality
        // lets the services find and remove them.
        RadarService.RemoveEnemyRemovedListener(OnEnemyRadarDetected);
        SpottingService.UnsubscribePlayerSpotted(OnEntitySpotted);
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        radarDetected = new HashSet<int>();
        spotted = new HashSet<int>();
        RadarService.AddEnemyRemovedListener(OnEnemyRadarDetected);
        SpottingService.SubscribePlayerSpotted(OnEntitySpotted);
    }

    public void OnEntityRemoved(int id)
    {
        radarDetected.Remove(id);
        spotted.Remove(id);
    }

    public void IgnoreEntity(int id)
    {
        ignored.Add(id);
    }

    public void UnignoreEntity(int id)
    {
        ignored.Remove(id);
    }

    private void OnEnemyRadarDetected(int id, CubeEnemyRadar radar)
    {
        // A detection counts only if three things hold: the resolved player is not blinking, the
        // radar's owner passes TargetRules.IsPlayer, and the entity is not ignored.
        int playerId = OwnerResolver.GetStored(TargetType.Player, id);
        if (!SpottingState.IsBlinking(playerId) && TargetRules.IsPlayer(TargetType.Player, radar.ownerPlayerId) && !ignored.Contains(id))
        {
            RegisterRadarDetection(id);
        }
    }

    private void OnEntitySpotted(int id)
    {
        // Spottings of entities in the player's own group are dropped.
        if (!TargetRules.IsSameGroupAsPlayer(TargetType.Player, id))
        {
            RegisterSpotting(id);
        }
    }

    private void RegisterSpotting(int id)
    {
        // HashSet.Add returns false for an id already present, so repeated spottings send nothing
        // until OnEntityRemoved clears it.
        if (spotted.Add(id))
        {
            SendFirstSpotting(id);
        }
    }

    private void RegisterRadarDetection(int id)
    {
        if (radarDetected.Add(id))
        {
            SendFirstRadarDetection(id);
        }
    }

    private void SendFirstSpotting(int id)
    {
        SmallIntPayload inParams = new SmallIntPayload(id);
        EventBus.SendEvent(NetworkEvents.NetworkEvent.RequestFirstSpotting, inParams);
    }

    private void SendFirstRadarDetection(int id)
    {
        SmallIntPayload inParams = new SmallIntPayload(id);
        EventBus.SendEvent(NetworkEvents.NetworkEvent.RequestFirstRadarDetection, inParams);
    }
}
