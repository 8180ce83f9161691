using System;
using Svelto.DataStructures;
using Svelto.IoC;

/// <summary>
/// Removes the player from the registries, resets the saved session state and then rebuilds the
/// layout for that same player.
/// </summary>
sealed class InitializeWorldCommand : Svelto.Command.ICommand
{
    [Inject] public CommandFactory2  IocContainer   { private get; set; }
    [Inject] public TargetRegistry   PlayerContext  { private get; set; }
    [Inject] public SaveStateService SessionService { private get; set; }
    [Inject] public EntityEventHub   WorldService   { private get; set; }
    [Inject] public TargetRegistry2  ItemService    { private get; set; }

    /// <summary>
    /// The layout command runs last, after the player's old entries and state are cleared.
    /// </summary>
    public void Execute()
    {
        ItemService.RemoveTarget(TargetType.Player, PlayerContext.GetPlayerId());
        SessionService.ResetData();
        WorldService.NotifyEntityRemoved(PlayerContext.GetPlayerId());

        IocContainer.Build<ApplyLayoutCommand>().Inject(PlayerContext.GetPlayerId()).Execute();
    }
}

sealed class WorldSwitchController : GameplayEventListener, IDependencyAware, Svelto.Context.IWaitForFrameworkDestruction
{
    public WorldSwitchController()
    {
    }

    /// <summary>
    /// Every subscription made here has a matching removal in OnFrameworkDestroyed, except the
    /// world-switch task.
    /// </summary>
    void IDependencyAware.OnDependenciesInjected()
    {
        awardCommand = CreateAwardCommand();
        WorldSwitching.OnWorldIsSwitching.Add(WaitUntilReady());
        EntityGroups.SubscribeEntitiesAddedFlagged(ShowCubeCountOnNewCubeAdded);
        ClientEvents.AddPlayerListener(OnPlayerReady);
    }

    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        awardCommand = null;
        EntityGroups.UnsubscribeEntitiesAddedFlagged(ShowCubeCountOnNewCubeAdded);
        ClientEvents.RemovePlayerListener(OnPlayerReady);
    }

    void OnPlayerReady(PlayerInfo playerInfo)
    {
        if (TargetFilter.IsPlayer(TargetType.Player, playerInfo.playerId))
        {
            ResourceAccumulator.Initialize();
        }
    }

    /// <summary>
    /// One award command is reused: it is injected fresh and run each time cubes are added.
    /// </summary>
    void ShowCubeCountOnNewCubeAdded(Int32 entityID, FasterList<Cube> cubes, Boolean isAnInit)
    {
        UInt32 cubesAdded = ResourceAccumulator.CountCubes(entityID, cubes);

        if (cubesAdded > 0)
        {
            CellEntry award = new CellEntry(entityID, TargetFilter.GetPlayerId(), cubesAdded, CellKind.Wings);
            awardCommand.Inject(ref award);

            awardCommand.Execute();
        }
        // The accumulator's completion is signalled only for the initial batch, even when that
        // batch adds no cubes.
        if (isAnInit)
        {
            ResourceAccumulator.FlushCubeCounts();
        }
    }
}
