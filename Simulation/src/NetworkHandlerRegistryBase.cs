/*
 * Connects game events to command objects when a derived class calls Initialise. Initialise stores
 * four collaborators, then registers handlers built by the command factory in two places. Local
 * network events are registered on the event dispatcher. Server messages are registered on the
 * network sender, each paired with a payload type. The local handlers go in first. Next comes a
 * set chosen by the game mode read at that moment, and then a set that is registered whatever the
 * mode. A given event can receive several handlers, and one command type can serve several events.
 */
using Svelto.IoC;

/// <summary>
/// Abstract and built through a protected, empty constructor, so a derived class must supply the
/// collaborators by calling Initialise. Until then every field is null and no handler is
/// registered.
/// </summary>
internal abstract class NetworkHandlerRegistryBase
{
	/// <summary>
	/// Used here only to build the IGameObjectFactory that each error-dialog command receives.
	/// </summary>
	IContainer _entryPointsContainer;
	/// <summary>
	/// Every handler registered below is obtained from this factory through a separate Build call.
	/// </summary>
	CommandFactory2 _commandBuilder;
	/// <summary>
	/// Receives the local-event registrations. It is also handed to SpawnMachineCommand3, so that
	/// command holds the same dispatcher on which the OnMachineSpawned handlers live.
	/// </summary>
	ICommandDispatcher _networkEntityStreamablesDispatcher;
	/// <summary>
	/// Despite the field name its type is NetworkSender. Every server-message registration goes
	/// through its RegisterCommand, keyed by a NetworkEvent value and typed with a payload class.
	/// </summary>
	NetworkSender _commandDispatcher;

	protected NetworkHandlerRegistryBase ()
	{

	}
	
	/// <summary>
	/// All four fields must be assigned before either registration method runs, because both
	/// methods read them. Calling the registration methods first would dereference null fields.
	/// </summary>
	protected void Initialise (IContainer entryPointsContainer, CommandFactory2 commandBuilder, ICommandDispatcher networkEntityStreamablesDispatcher, NetworkSender commandDispatcher)
	{
		_entryPointsContainer = entryPointsContainer;
		_commandBuilder = commandBuilder;
		_networkEntityStreamablesDispatcher = networkEntityStreamablesDispatcher;
		_commandDispatcher = commandDispatcher;

		// Local handlers are registered before the network handlers; the two sets use different
		// dispatchers and different event enums.
		RegisterLocalEventHandlers ();
		RegisterNetworkEventHandlers ();
	}

	/// <summary>
	/// Registers handlers for machine-spawn and connection-failure events on the local dispatcher.
	/// Each call is generic over the enum type of the event key.
	/// </summary>
	void RegisterLocalEventHandlers ()
	{
		// OnMachineSpawned receives three handlers, registered in this order: register, spawn,
		// then player input setup.
		_networkEntityStreamablesDispatcher.DispatchWithHandler<NetworkEvents.NetworkLocalEvent> (NetworkEvents.NetworkLocalEvent.OnMachineSpawned, _commandBuilder.Build<RegisterMachineCommand> ());
		_networkEntityStreamablesDispatcher.DispatchWithHandler<NetworkEvents.NetworkLocalEvent> (NetworkEvents.NetworkLocalEvent.OnMachineSpawned, _commandBuilder.Build<SpawnMachineCommand> ());
		_networkEntityStreamablesDispatcher.DispatchWithHandler<NetworkEvents.NetworkLocalEvent> (NetworkEvents.NetworkLocalEvent.OnMachineSpawned, _commandBuilder.Build<InstantiatePlayerInputCommand> ());
		// OnConnectionLost, OnFailedToConnectToServer and OnDisconnectedFromServer each get an
		// error-display command here and an InvokeServiceCommand below, so each of these events
		// has two handlers. The game object factory is requested from the container once per
		// registration and passed in with InjectFactory or SetFactory, depending on the command
		// type.
		_networkEntityStreamablesDispatcher.DispatchWithHandler<NetworkEvents.NetworkEvent> (NetworkEvents.NetworkEvent.OnConnectionLost, _commandBuilder.Build<ShowGenericErrorCommand> ().InjectFactory (_entryPointsContainer.Build<Svelto.Factories.IGameObjectFactory> ()));
		// The failed-to-connect case uses ErrorDialogCommand with SetFactory instead of
		// ShowGenericErrorCommand with InjectFactory.
		_networkEntityStreamablesDispatcher.DispatchWithHandler<NetworkEvents.NetworkEvent> (NetworkEvents.NetworkEvent.OnFailedToConnectToServer, _commandBuilder.Build<ErrorDialogCommand> ().SetFactory (_entryPointsContainer.Build<Svelto.Factories.IGameObjectFactory> ()));
		_networkEntityStreamablesDispatcher.DispatchWithHandler<NetworkEvents.NetworkEvent> (NetworkEvents.NetworkEvent.OnDisconnectedFromServer, _commandBuilder.Build<ShowGenericErrorCommand> ().InjectFactory (_entryPointsContainer.Build<Svelto.Factories.IGameObjectFactory> ()));
		// This is the second handler for each of the three connection-failure events, and it is
		// the same command type for all three.
		_networkEntityStreamablesDispatcher.DispatchWithHandler<NetworkEvents.NetworkEvent> (NetworkEvents.NetworkEvent.OnConnectionLost, _commandBuilder.Build<InvokeServiceCommand> ());
		_networkEntityStreamablesDispatcher.DispatchWithHandler<NetworkEvents.NetworkEvent> (NetworkEvents.NetworkEvent.OnFailedToConnectToServer, _commandBuilder.Build<InvokeServiceCommand> ());
		_networkEntityStreamablesDispatcher.DispatchWithHandler<NetworkEvents.NetworkEvent> (NetworkEvents.NetworkEvent.OnDisconnectedFromServer, _commandBuilder.Build<InvokeServiceCommand> ());
	}

	/// <summary>
	/// Registers server-message handlers in two stages. The first stage depends on the game mode,
	/// and the second applies to every mode. The mode is read once, at registration time, so a
	/// later mode change does not alter what was registered. The switch has no default branch, so a
	/// mode outside the four listed values gets only the common registrations that follow it.
	/// </summary>
	void RegisterNetworkEventHandlers ()
	{
		switch (WorldSwitcher.GetGameMode ())
		{
		// Normal and Ranked share one block through the empty case label, so both modes register
		// the largest set of handlers.
		case GameModeType.Normal:
		case GameModeType.Ranked:
			// GameGuidValidated receives three handlers in these modes, while ClassicMode and Pit
			// each register one.
			_commandDispatcher.RegisterCommand<ValueSerializer> (NetworkEvents.NetworkEvent.GameGuidValidated, _commandBuilder.Build<RequestSpawnPointCommand> ());
			_commandDispatcher.RegisterCommand<ValueSerializer> (NetworkEvents.NetworkEvent.GameGuidValidated, _commandBuilder.Build<GuidValidationAudit> ());
			_commandDispatcher.RegisterCommand<ValueSerializer> (NetworkEvents.NetworkEvent.GameGuidValidated, _commandBuilder.Build<FusionTowerModelCommand> ());
			// The payload types paired with events here are passed as given. The generic argument
			// and the event must match whatever the sender expects for that event.
			_commandDispatcher.RegisterCommand<ProjectileSnapshot> (NetworkEvents.NetworkEvent.TeamBase, _commandBuilder.Build<TeamBaseHandler> ());
			_commandDispatcher.RegisterCommand<TransformSnapshot2> (NetworkEvents.NetworkEvent.FusionTower, _commandBuilder.Build<FusionTowerSpawnCommand> ());
			_commandDispatcher.RegisterCommand<WeaponStateSnapshot> (NetworkEvents.NetworkEvent.DestroyBaseCube, _commandBuilder.Build<TeamBaseCommand> ());
			_commandDispatcher.RegisterCommand<WeaponStateSnapshot> (NetworkEvents.NetworkEvent.DestroyTowerCube, _commandBuilder.Build<PlaceFusionTowerCommand> ());
			_commandDispatcher.RegisterCommand<CoordinatePayload> (NetworkEvents.NetworkEvent.FusionTowerRespawn, _commandBuilder.Build<FusionTowerRespawner> ());
			_commandDispatcher.RegisterCommand<ValueSerializer> (NetworkEvents.NetworkEvent.RespawnCooldownExpired, _commandBuilder.Build<AbilityUpdateCommand> ());
			_commandDispatcher.RegisterCommand<BinaryPayload2> (NetworkEvents.NetworkEvent.PreSpawnCoreNotification, _commandBuilder.Build<PersistCommand> ());
			_commandDispatcher.RegisterCommand<CompressedVector3Message> (NetworkEvents.NetworkEvent.SpawnCore, _commandBuilder.Build<CoreSpawner> ());
			_commandDispatcher.RegisterCommand<BinaryPayload2> (NetworkEvents.NetworkEvent.CoreExpired, _commandBuilder.Build<CoreExpiryHandler> ());
			_commandDispatcher.RegisterCommand<CodeMessage> (NetworkEvents.NetworkEvent.PickupCore, _commandBuilder.Build<CorePickupHandler> ());
			_commandDispatcher.RegisterCommand<MachinePositionData> (NetworkEvents.NetworkEvent.DropCore, _commandBuilder.Build<CoreDropHandler> ());
			_commandDispatcher.RegisterCommand<ShieldStatesEventArgs> (NetworkEvents.NetworkEvent.SetShieldStates, _commandBuilder.Build<ShieldStateSetter> ());
			// MegabotExpired and SpawnMegabot are both handled by PlayerDeathCommand with the same
			// payload type CommandData2.
			_commandDispatcher.RegisterCommand<CommandData2> (NetworkEvents.NetworkEvent.MegabotExpired, _commandBuilder.Build<PlayerDeathCommand> ());
			_commandDispatcher.RegisterCommand<CommandData2> (NetworkEvents.NetworkEvent.SpawnMegabot, _commandBuilder.Build<PlayerDeathCommand> ());
			// RespawnPointReleaser for FreeRespawnPoint and ForwardMessageCommand for
			// SetRespawnWaitingTime are also registered in the Pit block. FreeRespawnPoint is a
			// different event from FreeSpawnPoint in the common set.
			_commandDispatcher.RegisterCommand<MachineStateData> (NetworkEvents.NetworkEvent.FreeRespawnPoint, _commandBuilder.Build<RespawnPointReleaser> ());
			_commandDispatcher.RegisterCommand<CubeInfoSerializer> (NetworkEvents.NetworkEvent.SetRespawnWaitingTime, _commandBuilder.Build<ForwardMessageCommand> ());
			_commandDispatcher.RegisterCommand<ValueSerializer> (NetworkEvents.NetworkEvent.GameWonBaseDestroyed, _commandBuilder.Build<GameWonBaseDestroyedHandler> ());
			_commandDispatcher.RegisterCommand<ValueSerializer> (NetworkEvents.NetworkEvent.GameLostBaseDestroyed, _commandBuilder.Build<GameLostBaseDestroyedHandler> ());
			// In these modes GameWon goes to GameWonHandler, whereas ClassicMode uses
			// BattleWonCommand and Pit uses PitGameWonHandler.
			_commandDispatcher.RegisterCommand<ValueSerializer> (NetworkEvents.NetworkEvent.GameWon, _commandBuilder.Build<GameWonHandler> ());
			_commandDispatcher.RegisterCommand<ValueSerializer> (NetworkEvents.NetworkEvent.GameLost, _commandBuilder.Build<DefeatCommand> ());
			// SurrenderVoteStarted and CurrentSurrenderVotes share the BoolListSnapshot payload
			// but have separate handlers.
			_commandDispatcher.RegisterCommand<BoolListSnapshot> (NetworkEvents.NetworkEvent.SurrenderVoteStarted, _commandBuilder.Build<SurrenderVoteStartHandler> ());
			_commandDispatcher.RegisterCommand<BoolListSnapshot> (NetworkEvents.NetworkEvent.CurrentSurrenderVotes, _commandBuilder.Build<ForwardPayloadCommand> ());
			_commandDispatcher.RegisterCommand<IntFloatPayload> (NetworkEvents.NetworkEvent.SurrenderDeclined, _commandBuilder.Build<SelectWeaponCommand> ());
			_commandDispatcher.RegisterCommand<SurrenderTimesEventArgs> (NetworkEvents.NetworkEvent.SetSurrenderTimes, _commandBuilder.Build<ForwardCommand3> ());
			_commandDispatcher.RegisterCommand<FlagMessage> (NetworkEvents.NetworkEvent.PlayerThreateningBase, _commandBuilder.Build<BranchCommand> ());
			_commandDispatcher.RegisterCommand<ValueSerializer> (NetworkEvents.NetworkEvent.RemoteEnemySpotted, _commandBuilder.Build<MessageBusCommand> ());
			_commandDispatcher.RegisterCommand<FloatMessage> (NetworkEvents.NetworkEvent.CurrentGameTime, _commandBuilder.Build<RefreshPlayerDataCommand> ());
			break;
		// ClassicMode registers a subset of the Normal set: the spawn-point request, base threat,
		// enemy spotting, win, loss and game time handlers. It replaces only the win handler with
		// BattleWonCommand.
		case GameModeType.ClassicMode:
			_commandDispatcher.RegisterCommand<ValueSerializer> (NetworkEvents.NetworkEvent.GameGuidValidated, _commandBuilder.Build<RequestSpawnPointCommand> ());
			_commandDispatcher.RegisterCommand<FlagMessage> (NetworkEvents.NetworkEvent.PlayerThreateningBase, _commandBuilder.Build<BranchCommand> ());
			_commandDispatcher.RegisterCommand<ValueSerializer> (NetworkEvents.NetworkEvent.RemoteEnemySpotted, _commandBuilder.Build<MessageBusCommand> ());
			_commandDispatcher.RegisterCommand<ValueSerializer> (NetworkEvents.NetworkEvent.GameWon, _commandBuilder.Build<BattleWonCommand> ());
			_commandDispatcher.RegisterCommand<ValueSerializer> (NetworkEvents.NetworkEvent.GameLost, _commandBuilder.Build<DefeatCommand> ());
			_commandDispatcher.RegisterCommand<FloatMessage> (NetworkEvents.NetworkEvent.CurrentGameTime, _commandBuilder.Build<RefreshPlayerDataCommand> ());
			break;
		// Pit replaces the spawn request with RequestPitSpawnCommand and the game-time handler
		// with ProcessResultsCommand. It adds leaderboard and mode-state events that no other mode
		// registers.
		case GameModeType.Pit:
			_commandDispatcher.RegisterCommand<ValueSerializer> (NetworkEvents.NetworkEvent.GameGuidValidated, _commandBuilder.Build<RequestPitSpawnCommand> ());
			_commandDispatcher.RegisterCommand<FloatMessage> (NetworkEvents.NetworkEvent.CurrentGameTime, _commandBuilder.Build<ProcessResultsCommand> ());
			_commandDispatcher.RegisterCommand<MachineStateData> (NetworkEvents.NetworkEvent.FreeRespawnPoint, _commandBuilder.Build<RespawnPointReleaser> ());
			_commandDispatcher.RegisterCommand<PlayerStatsMessage> (NetworkEvents.NetworkEvent.PitLeaderBoardUpdate, _commandBuilder.Build<StateUpdateCommand> ());
			_commandDispatcher.RegisterCommand<ValueSerializer> (NetworkEvents.NetworkEvent.GameWon, _commandBuilder.Build<PitGameWonHandler> ());
			_commandDispatcher.RegisterCommand<ValueSerializer> (NetworkEvents.NetworkEvent.GameLost, _commandBuilder.Build<PitDefeatCommand> ());
			_commandDispatcher.RegisterCommand<CubeInfoSerializer> (NetworkEvents.NetworkEvent.SetRespawnWaitingTime, _commandBuilder.Build<ForwardMessageCommand> ());
			_commandDispatcher.RegisterCommand<TableSnapshot> (NetworkEvents.NetworkEvent.PitModeState, _commandBuilder.Build<PitModeStateHandler> ());
			break;
		}

		// From here on, registrations apply in every game mode and run after the mode-specific
		// ones.
		_commandDispatcher.RegisterCommand<ByteMessage> (NetworkEvents.NetworkEvent.PostFullHeal, _commandBuilder.Build<InjectableBuildCommand> ());
		_commandDispatcher.RegisterCommand<GameScoreEventArgs> (NetworkEvents.NetworkEvent.UpdateGameScore, _commandBuilder.Build<AwardKillScoreCommand> ());
		_commandDispatcher.RegisterCommand<AwardXPData> (NetworkEvents.NetworkEvent.UpdateGameStats, _commandBuilder.Build<AwardXPCommand> ());
		_commandDispatcher.RegisterCommand<ValueSerializer> (NetworkEvents.NetworkEvent.OnConnectedToRoom, _commandBuilder.Build<GameGuidValidationCommand> ());
		_commandDispatcher.RegisterCommand<BinaryPayload2> (NetworkEvents.NetworkEvent.BonusesFlushDone, _commandBuilder.Build<ServiceCallCommand> ());
		_commandDispatcher.RegisterCommand<CommandInput> (NetworkEvents.NetworkEvent.InitialiseGameStats, _commandBuilder.Build<ProcessEntriesCommand> ());
		// This is the only network handler given the local event dispatcher, through
		// SetEventDispatcher on the command returned by Build.
		_commandDispatcher.RegisterCommand<MachineStateData> (NetworkEvents.NetworkEvent.FreeSpawnPoint, _commandBuilder.Build<SpawnMachineCommand3> ().SetEventDispatcher (_networkEntityStreamablesDispatcher));
		_commandDispatcher.RegisterCommand<BeamSyncPacket> (NetworkEvents.NetworkEvent.RegisterNewMachine, _commandBuilder.Build<InstantiateCommand> ());
		_commandDispatcher.RegisterCommand<MachineSaveData> (NetworkEvents.NetworkEvent.RegisterExistingMachine, _commandBuilder.Build<ExistingMachineRegistrar> ());
		// ClientUnregistered carries an IntMessage payload and is handled by
		// DestroyMachineCommand.
		_commandDispatcher.RegisterCommand<IntMessage> (NetworkEvents.NetworkEvent.ClientUnregistered, _commandBuilder.Build<DestroyMachineCommand> ());
		_commandDispatcher.RegisterCommand<WeightedIndexData> (NetworkEvents.NetworkEvent.AwardedClockCyclesPerPlayerList, _commandBuilder.Build<BatchAbilityCommand> ());
		_commandDispatcher.RegisterCommand<ServerInputEventArgs> (NetworkEvents.NetworkEvent.OnServerReceivedInputChange, _commandBuilder.Build<ServerInputHandler> ());
		_commandDispatcher.RegisterCommand<WeaponStateSnapshot> (NetworkEvents.NetworkEvent.DestroyCube, _commandBuilder.Build<PlayerCommandHandler> ());
        _commandDispatcher.RegisterCommand<PlayerTransformSnapshot>(NetworkEvents.NetworkEvent.FireWeaponEffect, _commandBuilder.Build<FireCommand>());
		_commandDispatcher.RegisterCommand<FireShotMessage> (NetworkEvents.NetworkEvent.FireMiss, _commandBuilder.Build<HitDispatchCommand> ());
		_commandDispatcher.RegisterCommand<FloatMessage> (NetworkEvents.NetworkEvent.TimeToGameStart, _commandBuilder.Build<OpenScreenCommand> ());
		_commandDispatcher.RegisterCommand<ValueSerializer> (NetworkEvents.NetworkEvent.EndGame, _commandBuilder.Build<OpenBattleStatsCommand> ());
		// The seven TeamBase events from here through TeamBaseInitialise all use the
		// BurstFireRequest payload type, and each maps to its own command.
		_commandDispatcher.RegisterCommand<BurstFireRequest> (NetworkEvents.NetworkEvent.TeamBaseState, _commandBuilder.Build<SendMessageCommand> ());
		_commandDispatcher.RegisterCommand<BurstFireRequest> (NetworkEvents.NetworkEvent.TeamBaseCaptureStart, _commandBuilder.Build<TeamBaseCaptureStartHandler> ());
		_commandDispatcher.RegisterCommand<BurstFireRequest> (NetworkEvents.NetworkEvent.TeamBaseCaptureReset, _commandBuilder.Build<TeamBaseCaptureResetHandler> ());
		_commandDispatcher.RegisterCommand<BurstFireRequest> (NetworkEvents.NetworkEvent.TeamBaseCaptureStop, _commandBuilder.Build<TeamBaseCaptureStopHandler> ());
		_commandDispatcher.RegisterCommand<BurstFireRequest> (NetworkEvents.NetworkEvent.TeamBaseSectionComplete, _commandBuilder.Build<TeamBaseSectionHandler> ());
		_commandDispatcher.RegisterCommand<BurstFireRequest> (NetworkEvents.NetworkEvent.TeamBaseFinalSectionComplete, _commandBuilder.Build<TeamBaseFinalSectionHandler> ());
		_commandDispatcher.RegisterCommand<BurstFireRequest> (NetworkEvents.NetworkEvent.TeamBaseInitialise, _commandBuilder.Build<BurstFireCommand> ());
		// GetClientPings and SetClientPing share the ClientPingEventArgs payload type but go to
		// different commands.
		_commandDispatcher.RegisterCommand<ClientPingEventArgs> (NetworkEvents.NetworkEvent.GetClientPings, _commandBuilder.Build<ClientPingsQuery> ());
		_commandDispatcher.RegisterCommand<ClientPingEventArgs> (NetworkEvents.NetworkEvent.SetClientPing, _commandBuilder.Build<PingUpdateCommand> ());
		_commandDispatcher.RegisterCommand<ValueSerializer> (NetworkEvents.NetworkEvent.OnClientExitWorld, _commandBuilder.Build<ClientExitWorldHandler> ());
		// WarnPlayer is the only server message here whose command receives the container-built
		// game object factory, supplied through WithGameObjectFactory.
		_commandDispatcher.RegisterCommand<EnumValueSerializer> (NetworkEvents.NetworkEvent.WarnPlayer, _commandBuilder.Build<ShowErrorDialogueCommand> ().WithGameObjectFactory (_entryPointsContainer.Build<Svelto.Factories.IGameObjectFactory> ()));
		_commandDispatcher.RegisterCommand<ValueSerializer> (NetworkEvents.NetworkEvent.AlignmentRectifierStarted, _commandBuilder.Build<ForwardCommand> ());
		_commandDispatcher.RegisterCommand<ClockCyclesAwardPayload> (NetworkEvents.NetworkEvent.AwardedClockCyclesConfirmed, _commandBuilder.Build<SellRobotCommand> ());
		// ConfirmFirstRadarDetection and ConfirmFirstSpotting share the SingleByteMessage payload
		// type with separate handlers.
		_commandDispatcher.RegisterCommand<SingleByteMessage> (NetworkEvents.NetworkEvent.ConfirmFirstRadarDetection, _commandBuilder.Build<CreateUnitCommand> ());
		_commandDispatcher.RegisterCommand<SingleByteMessage> (NetworkEvents.NetworkEvent.ConfirmFirstSpotting, _commandBuilder.Build<BuildItemCommand> ());
		_commandDispatcher.RegisterCommand<MapPingEventArgs> (NetworkEvents.NetworkEvent.MapPingEvent, _commandBuilder.Build<PayloadCommand> ());
		_commandDispatcher.RegisterCommand<PositionPacket> (NetworkEvents.NetworkEvent.HealSelfResponse, _commandBuilder.Build<MoveItemCommand> ());
		_commandDispatcher.RegisterCommand<HealCubesEventArgs> (NetworkEvents.NetworkEvent.DestroyHealCubesPointsAwarded, _commandBuilder.Build<ScoreSubmitCommand> ());
		_commandDispatcher.RegisterCommand<KillConfirmEventArgs> (NetworkEvents.NetworkEvent.ConfirmedKill, _commandBuilder.Build<KillConfirmHandler> ());
		_commandDispatcher.RegisterCommand<PlayerBuffsPayload> (NetworkEvents.NetworkEvent.SendPlayerBuffs, _commandBuilder.Build<RefreshWeaponCommand> ());
		_commandDispatcher.RegisterCommand<WeaponLoadout> (NetworkEvents.NetworkEvent.LockOnNotificationBroadcast, _commandBuilder.Build<LockOnBroadcaster> ());
		_commandDispatcher.RegisterCommand<TransformSnapshot> (NetworkEvents.NetworkEvent.SpawnShield, _commandBuilder.Build<SpawnShieldCommand> ());
		_commandDispatcher.RegisterCommand<ShieldOpenEventArgs> (NetworkEvents.NetworkEvent.OpenShield, _commandBuilder.Build<ShieldOpener> ());
		// MakeInvisible and MakeVisible share the CommandData payload type but are handled by
		// different commands.
		_commandDispatcher.RegisterCommand<CommandData> (NetworkEvents.NetworkEvent.MakeInvisible, _commandBuilder.Build<InvisibilityHandler> ());
		_commandDispatcher.RegisterCommand<CommandData> (NetworkEvents.NetworkEvent.MakeVisible, _commandBuilder.Build<ResetSessionCommand> ());
		_commandDispatcher.RegisterCommand<ProjectileStateMessage> (NetworkEvents.NetworkEvent.ActivateTeleportEffect, _commandBuilder.Build<CubeCommand> ());
		_commandDispatcher.RegisterCommand<ModuleMessage> (NetworkEvents.NetworkEvent.ActivateReadyEffect, _commandBuilder.Build<ReadyEffectHandler> ());
		_commandDispatcher.RegisterCommand<WeaponSelectionData> (NetworkEvents.NetworkEvent.BroadcastWeaponSelect, _commandBuilder.Build<ForwardCommand2> ());
		_commandDispatcher.RegisterCommand<PlayerPositionMessage> (NetworkEvents.NetworkEvent.StopNanoBeam, _commandBuilder.Build<StopNanoBeamCommand2> ());
		// This is the last common registration, and nothing further is registered after it.
		_commandDispatcher.RegisterCommand<TargetedSkillMessage> (NetworkEvents.NetworkEvent.HealAllyResponse, _commandBuilder.Build<PlayerSpawnCommand> ());
	}
}
