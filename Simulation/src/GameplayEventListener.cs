using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Utility;
using Svelto.Context;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.ServiceLayer;
using Svelto.Observer;
using Svelto.Tasks;
using PlayerEvriVex;

/// <summary>
/// Awards resources when cubes, team bases or fusion towers are destroyed or collected, and holds
/// up world switching until marked ready.
/// </summary>
internal class GameplayEventListener : IDependencyAware, IWaitForFrameworkDestruction
{
    private PlayerStatsMessage2 statsMessage;
    protected AwardClockCyclesCommand2 awardCommand;
    private bool isReady;

    private IDispatchWorldSwitching worldSwitching;
    private CubeCatalog cubeCostCalculator;
    private EntityEventHub entityGroups;
    private EntityDispatcher actionDispatcher;
    private CommandFactory2 commandFactory;
    private TargetRegistry targetFilter;
    private OwnerDestroyedCubeCostTracker boosts;
    private BaseBonusTracker upgrades;
    private HealCubesBonusTracker assignments;
    private EventBus clientEvents;
    private BonusCubeTicker resourceAccumulator;
    private KillsAssistsMapper snapshots;
    private ct shelter;
    private RadarSpottingTracker gatherer;
    private NetworkSender networkSender;
	
	[Svelto.IoC.Inject]
    internal IDispatchWorldSwitching WorldSwitching
    {
        get
        {
            return worldSwitching;
        }
        set
        {
            worldSwitching = value;
        }
    }

	[Svelto.IoC.Inject]
    public CubeCatalog CubeCostCalculator
    {
        get
        {
            return cubeCostCalculator;
        }
        set
        {
            cubeCostCalculator = value;
        }
    }

	[Svelto.IoC.Inject]
    public EntityEventHub EntityGroups
    {
        get
        {
            return entityGroups;
        }
        set
        {
            entityGroups = value;
        }
    }

	[Svelto.IoC.Inject]
    public EntityDispatcher ActionDispatcher
    {
        private get
        {
            return actionDispatcher;
        }
        set
        {
            actionDispatcher = value;
        }
    }

	[Svelto.IoC.Inject]
    public CommandFactory2 CommandFactory
    {
        get
        {
            return commandFactory;
        }
        set
        {
            commandFactory = value;
        }
    }

	[Svelto.IoC.Inject]
    public TargetRegistry TargetFilter
    {
        get
        {
            return targetFilter;
        }
        set
        {
            targetFilter = value;
        }
    }

	[Svelto.IoC.Inject]
    public OwnerDestroyedCubeCostTracker Boosts
    {
        private get
        {
            return boosts;
        }
        set
        {
            boosts = value;
        }
    }

	[Svelto.IoC.Inject]
    public BaseBonusTracker Upgrades
    {
        private get
        {
            return upgrades;
        }
        set
        {
            upgrades = value;
        }
    }

	[Svelto.IoC.Inject]
    public HealCubesBonusTracker Assignments
    {
        private get
        {
            return assignments;
        }
        set
        {
            assignments = value;
        }
    }

	[Svelto.IoC.Inject]
    public EventBus ClientEvents
    {
        get
        {
            return clientEvents;
        }
        set
        {
            clientEvents = value;
        }
    }

	[Svelto.IoC.Inject]
    public BonusCubeTicker ResourceAccumulator
    {
        get
        {
            return resourceAccumulator;
        }
        set
        {
            resourceAccumulator = value;
        }
    }

	[Svelto.IoC.Inject]
    public KillsAssistsMapper Snapshots
    {
        private get
        {
            return snapshots;
        }
        set
        {
            snapshots = value;
        }
    }

	[Svelto.IoC.Inject]
    public ct Shelter
    {
        private get
        {
            return shelter;
        }
        set
        {
            shelter = value;
        }
    }

	[Svelto.IoC.Inject]
    public RadarSpottingTracker Gatherer
    {
        private get
        {
            return gatherer;
        }
        set
        {
            gatherer = value;
        }
    }

	[Svelto.IoC.Inject]
    public NetworkSender NetworkSender
    {
        get
        {
            return networkSender;
        }
        set
        {
            networkSender = value;
        }
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        statsMessage = new PlayerStatsMessage2(0);
        awardCommand = CreateAwardCommand();
        // Registers a task that blocks world switching until one of the two ready methods below
        // has run.
        WorldSwitching.OnWorldIsSwitching.Add(WaitUntilReady());
        EntityGroups.SubscribeEntitiesAddedFlagged(OnCubesDestroyed);
        ActionDispatcher.AddRemovedHandler(OnCubesCollected);
        ClientEvents.AddPlayerResetListener(OnPlayerEvent);
        EntityGroups.SubscribeTeamBaseAddedFlagged(OnTeamBaseCubesDestroyed);
        EntityGroups.SubscribeFusionTowerAddedFlagged(OnFusionTowerCubesDestroyed);
    }
	
    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // These unsubscriptions must mirror OnDependenciesInjected exactly, or handlers outlive
        // the framework.
        awardCommand = null;
        EntityGroups.UnsubscribeEntitiesAddedFlagged(OnCubesDestroyed);
        ActionDispatcher.RemoveRemovedHandler(OnCubesCollected);
        ClientEvents.RemovePlayerResetListener(OnPlayerEvent);
        EntityGroups.UnsubscribeTeamBaseAddedFlagged(OnTeamBaseCubesDestroyed);
        EntityGroups.UnsubscribeFusionTowerAddedFlagged(OnFusionTowerCubesDestroyed);
    }

    public virtual void MarkReadyOnDisconnect()
    {
        isReady = true;
    }

    public virtual void MarkReady()
    {
        isReady = true;
    }

    protected IEnumerator WaitUntilReady()
    {
        while (!isReady)
        {
            yield return null;
        }
        yield break;
    }

    protected Svelto.Command.ICommand CreateAward(int a, int b, uint c, CellKind kind)
    {
        CellEntry entry = new CellEntry(a, b, c, kind);
        return CommandFactory.Build<AwardClockCyclesCommand2>().Inject(ref entry);
    }

    protected AwardClockCyclesCommand2 CreateAwardCommand()
    {
        return CommandFactory.Build<AwardClockCyclesCommand2>();
    }

    private void OnPlayerEvent(PlayerInfo player)
    {
        if (TargetFilter.IsPlayer(TargetType.Player, player.playerId))
        {
            if (GameModeChecks.IsRankedOrDefault(WorldSwitcher.GetGameMode()))
            {
                Shelter.Reset();
                Snapshots.ResetAll();
            }
            ResourceAccumulator.Initialize();
            Boosts.Clear();
            Upgrades.Prepare();
        }
        Gatherer.OnEntityRemoved(player.playerId);
    }

    private void OnFusionTowerCubesDestroyed(int attacker, int victim, Svelto.DataStructures.FasterList<Cube> cubes, bool force)
    {
        if (TargetFilter.IsPlayer(TargetType.Player, attacker))
        {
            // The reward is the cost of the first cube times the count, so every cube is priced as
            // the first one's type. For example, 5 cubes at cost 20 give 100. An empty list throws
            // at cubes[0].
            uint num = CubeCostCalculator.GetCostForCubeType(cubes[0].GetPersistentCubeData().cubeType) * (uint)cubes.Count;
            awardCommand.SetParameters(attacker, victim, num, CellKind.CubesFusionTowerProtoniumDestroy);
            awardCommand.Execute();

            // The single stats message is reused on every call, so all three fields are
            // overwritten each time before sending.
            statsMessage.UpdateIdentifier(cubes.Count);
            statsMessage.UpdateKind(victim);
            statsMessage.UpdateTicks(cubes[0].GetPersistentCubeData().cubeType.ID);
            NetworkSender.SendEvent(NetworkEvents.NetworkEvent.AwardFusionTowerProtoniumDestroyedRequest, statsMessage);
        }
    }

    private void OnTeamBaseCubesDestroyed(int attacker, int victim, Svelto.DataStructures.FasterList<Cube> cubes, bool force)
    {
        if (TargetFilter.IsPlayer(TargetType.Player, attacker))
        {
            uint num = CubeCostCalculator.GetCostForCubeType(cubes[0].GetPersistentCubeData().cubeType) * (uint)cubes.Count;
            // Team-base destruction reuses the fusion-tower CellKind; only the network event below
            // differs.
            awardCommand.SetParameters(attacker, victim, num, CellKind.CubesFusionTowerProtoniumDestroy);
            awardCommand.Execute();

            statsMessage.UpdateIdentifier(cubes.Count);
            statsMessage.UpdateKind(victim);
            statsMessage.UpdateTicks(cubes[0].GetPersistentCubeData().cubeType.ID);
            NetworkSender.SendEvent(NetworkEvents.NetworkEvent.AwardTeamBaseProtoniumDestroyedRequest, statsMessage);
        }
    }

    /// <summary>
    /// Three independent award sources are checked in turn, and each issues its own award only when
    /// its amount is nonzero.
    /// </summary>
    private void OnCubesDestroyed(int playerNumber, Svelto.DataStructures.FasterList<Cube> cubes, bool force)
    {
        uint num = ResourceAccumulator.CountCubes(playerNumber, cubes);
        if (num > 0u)
        {
            awardCommand.SetParameters(playerNumber, TargetFilter.GetPlayerId(), num, CellKind.CubesWithOnDestroyCallback);
            awardCommand.Execute();
        }

        num = Boosts.AccumulateCost(playerNumber, cubes, force);
        if (num > 0u)
        {
            awardCommand.SetParameters(playerNumber, TargetFilter.GetPlayerId(), num, CellKind.CubesWithCashCaseCallbackWhereOwnerDestroyed);
            awardCommand.Execute();
        }

        num = Upgrades.AccumulateBonus(playerNumber, cubes, force);
        if (num > 0u)
        {
            awardCommand.SetParameters(playerNumber, TargetFilter.GetPlayerId(), num, CellKind.CubesWithOwnershipAndOnDestroyCallback);
            awardCommand.Execute();
        }

        // Cube counts are flushed only on forced events, after all three sources have been read.
        if (force)
        {
            ResourceAccumulator.FlushCubeCounts();
        }
    }

    private void OnCubesCollected(int collector, int victim, Svelto.DataStructures.FasterList<Cube> cubes, TargetType targetType)
    {
        // Only cubes taken from a player victim by someone else count, and only when the target
        // type is 0. Unlike the destroy handlers, each cube is priced by its own type.
        if (TargetFilter.IsPlayer(TargetType.Player, victim) && victim != collector && (int)targetType == 0)
        {
            uint num = 0u;
            for (int i = 0; i < cubes.Count; i++)
            {
                num += CubeCostCalculator.GetCostForCubeType(cubes[i].GetPersistentCubeData().cubeType);
            }
            Assignments.RecordHeal(collector, cubes);

            awardCommand.SetParameters(collector, victim, num, CellKind.CollectFromVictimProtonium);
            awardCommand.Execute();
        }
    }
}
