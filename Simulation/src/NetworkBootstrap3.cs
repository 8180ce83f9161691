using System;
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Sets up the Bolt client connection, its shared components and the network handlers. The
/// constructor does all the wiring, and only Start connects.
/// </summary>
internal sealed class NetworkBootstrap3 : NetworkHandlerRegistryBase, INetworkInitialisation
{
    private IEntitySystemContext context;
    private IContainer container;
    private INetworkConnectionClient connectionClient;
    private ICommandDispatcher commandDispatcher;
    private NetworkSender networkSender;
    private WeaponAimReporter aimReporter;
    private CommandFactory2 commandFactory;
    private IMonoBehaviourFactory monoBehaviourFactory;

    public NetworkBootstrap3(IEntitySystemContext context, IContainer container, IMonoBehaviourFactory monoBehaviourFactory)
    {
        this.context = context;
        this.monoBehaviourFactory = monoBehaviourFactory;
        this.container = container;
        // Dependencies must be built first, because Setup passes the connection, dispatcher and
        // factory on to Initialise.
        this.BuildDependencies();
        this.Setup();
    }

    public void Start()
    {
        // runInBackground keeps the game updating while the window is unfocused, so network
        // traffic keeps flowing.
        Application.runInBackground = true;
        this.connectionClient.Connect(MachineRegistry.DefaultName, MachineRegistry.InvalidId);
    }

    private void BuildNetworkComponents()
    {
        this.monoBehaviourFactory.Build<NetworkMachineSyncBoltClient>(delegate()
        {
            return SharedComponentLocator.GetInstance().GetOrAddComponent<NetworkMachineSyncBoltClient>();
        });
        IMonoBehaviourFactory factory = this.monoBehaviourFactory;
        factory.Build<ServerTimeClientTicker>(new Func<ServerTimeClientTicker>(NetworkBootstrap3.GetServerTimeTicker));
        SharedComponentLocator.GetInstance().GetOrAddComponent<NetworkDisconnectionOnDestroyClient>().networkConnection = this.connectionClient;
    }

    private void AddInputSender()
    {
        this.context.AddComponent(new CharacterInputSender());
    }

    private void BuildDependencies()
    {
        this.commandDispatcher = new CommandRegistry();
        this.networkSender = this.container.Build<NetworkSender>();
        this.commandFactory = this.container.Build<CommandFactory2>();
        this.aimReporter = this.container.Build<WeaponAimReporter>();
        // This needs commandDispatcher and aimReporter already created, because both are used
        // inside CreateConnection.
        this.CreateConnection();
    }

    private void CreateConnection()
    {
        SharedComponentLocator.GetInstance().GetOrAddComponent<RobotStreamContainerBolt>();
        NetworkConnectionClientBolt networkConnectionClientBolt = SharedComponentLocator.GetInstance().GetOrAddComponent<NetworkConnectionClientBolt>();
        networkConnectionClientBolt.eventDispatcher = this.commandDispatcher;
        this.connectionClient = networkConnectionClientBolt;
        SharedComponentLocator.GetInstance().GetOrAddComponent<NetworkConnectionEventHandlerBoltClient>().connectionStatusHandler = new ConnectionStatusListener(this.commandDispatcher);
        this.aimReporter.SetReporterTarget(new RobotMotionStreamer());
    }

    private void Setup()
    {
        this.AddInputSender();
        this.BuildNetworkComponents();
        this.Initialise(this.container, this.commandFactory, this.commandDispatcher, this.networkSender);
    }

    private static ServerTimeClientTicker GetServerTimeTicker()
    {
        return SharedComponentLocator.GetInstance().GetOrAddComponent<ServerTimeClientTicker>();
    }
}
