/*
 * Builds and wires the simulation's network layer. It creates a command registry, takes a command
 * factory and the send and receive dispatchers from the IoC container, and links the send
 * dispatcher to the receiver. It then hands the registry and the receiver to a connection handler.
 * Next it registers one command per network event on the dispatchers and two OnMachineSpawned
 * handlers on the registry. Start only opens the connection, so every registration made in the
 * constructor is in place before connecting.
 */
using Svelto.IoC;

sealed class NetworkBootstrap2 : INetworkInitialisation
{
    //##################################################################################################################
    // CONSTRUCTOR

    public NetworkBootstrap2(IContainer container)
    {
        _container          = container;

        // Init must run before SetupDependencies, which reads every field Init assigns.
        Init();
        SetupDependencies();
    }

    public void Start()
    {
        // Call Start only after construction; it connects with an empty string and port 0 and
        // registers nothing.
        _networkConnectionClient.Connect(string.Empty, 0);
    }

    //##################################################################################################################
    // REFERENCES

    IContainer                      _container;
    INetworkConnectionClient        _networkConnectionClient;
    ICommandDispatcher              _commandDispatcher;
    NetworkEventDispatcher4         _sendDispatcher;
    NetworkEventDispatcher3         _receiveDispatcher;
    CommandFactory2                 _commandFactory;

    //##################################################################################################################
    // INITIALISATION

    void Init()
    {
        _commandDispatcher       = new CommandRegistry();
        _commandFactory          = _container.Build<CommandFactory2>();
        _receiveDispatcher       = _container.Build<NetworkEventDispatcher3>();
        // The container builds a NetworkSender, which is used here in its NetworkEventDispatcher4
        // form. If it is not one, as yields null and the next line throws.
        _sendDispatcher          = _container.Build<NetworkSender>() as NetworkEventDispatcher4;
        // The receive dispatcher is assigned as the sender's EventSender, so this line must follow
        // the Build of the receive dispatcher.
        _sendDispatcher.EventSender = _receiveDispatcher;

        // The handler receives the same registry and receive dispatcher that SetupDependencies
        // fills afterwards.
        _networkConnectionClient = new NetworkConnectionHandler(_commandDispatcher, _receiveDispatcher);
    }

    void SetupDependencies()
    {
        SetupReceiveNetworkChain(_commandDispatcher);
        SetupSendNetworkChain(_sendDispatcher);
    }

    /// <summary>
    /// Registers on both the receive dispatcher and the send dispatcher. The sender parameter is
    /// the same object as _sendDispatcher, so registrations through either end up on one
    /// dispatcher.
    /// </summary>
    void SetupSendNetworkChain(NetworkSender sender)
    {
        // Each registration pairs one event, one payload type and one newly built command.
        _receiveDispatcher.RegisterCommand<BinaryPayload2>(NetworkEvents.NetworkEvent.MachineDestroyed,
                                                              _commandFactory.Build<MachineDestroyedCommand>());
        _receiveDispatcher.RegisterCommand<BinaryPayload2>(NetworkEvents.NetworkEvent.RequestRespawnPoint,
                                                              _commandFactory.Build<ForwardingCommand>());
        sender.RegisterCommand<MachineStateData>(NetworkEvents.NetworkEvent.FreeRespawnPoint,
                                                    _commandFactory.Build<RespawnPointReleaser>());
        sender.RegisterCommand<ValueSerializer>(NetworkEvents.NetworkEvent.OnConnectedToRoom,
                                                   _commandFactory.Build<RequestSpawnPointCommand>());
        // Only this command is also given the command registry as its event dispatcher.
        sender.RegisterCommand<MachineStateData>(NetworkEvents.NetworkEvent.FreeSpawnPoint,
                _commandFactory.Build<SpawnMachineCommand3>().SetEventDispatcher(_commandDispatcher));
        _receiveDispatcher.RegisterCommand<StringPayload>(NetworkEvents.NetworkEvent.RequestSpawnPoint,
                                                             _commandFactory.Build<FreeSpawnPointCommand>());
        _receiveDispatcher.RegisterCommand<DamageData>(NetworkEvents.NetworkEvent.FireWeaponAtPlayer,
                                                          _commandFactory.Build<DestroyCubeCommand>());
        _sendDispatcher.RegisterCommand<DamageData>(NetworkEvents.NetworkEvent.DestroyCube,
                                                       _commandFactory.Build<PlayerCommandHandler>());
        _sendDispatcher.RegisterCommand<ClockCyclesAwardPayload>(
            NetworkEvents.NetworkEvent.AwardedClockCyclesConfirmed, _commandFactory.Build<SellRobotCommand>());
        _receiveDispatcher.RegisterCommand<LevelData>(
            NetworkEvents.NetworkEvent.AwardClockCyclesRequest, _commandFactory.Build<AwardClockCyclesCommand>());
        _receiveDispatcher.RegisterCommand<SmallIntPayload>(
            NetworkEvents.NetworkEvent.RequestFirstRadarDetection, _commandFactory.Build<RadarDetectionCommand>());
        _receiveDispatcher.RegisterCommand<SmallIntPayload>(NetworkEvents.NetworkEvent.RequestFirstSpotting,
                                                               _commandFactory.Build<SpawnUnitCommand>());
        _receiveDispatcher.RegisterCommand<PositionPacket>(NetworkEvents.NetworkEvent.HealSelf,
                                                              _commandFactory.Build<MoveItemCommand>());
    }

    /// <summary>
    /// Local events go to the command registry, not to the network dispatchers.
    /// </summary>
    void SetupReceiveNetworkChain(ICommandDispatcher commandDispatcher)
    {
        // Two commands are registered for OnMachineSpawned in this order: the registering command
        // first, then the spawn command.
        commandDispatcher.DispatchWithHandler<NetworkEvents.NetworkLocalEvent>(
            NetworkEvents.NetworkLocalEvent.OnMachineSpawned, _commandFactory.Build<RegisterMachineCommand>());
        commandDispatcher.DispatchWithHandler<NetworkEvents.NetworkLocalEvent>(
            NetworkEvents.NetworkLocalEvent.OnMachineSpawned, _commandFactory.Build<SpawnMachineCommand>());
    }
}
