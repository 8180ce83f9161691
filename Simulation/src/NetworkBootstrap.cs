/*
 * Sets up client networking when the bootstrap is constructed, and connects when Start is called.
 * The constructor first builds the shared components and the Unity network client, whose
 * dispatcher is a new CommandRegistry. It then adds the character input sender and the sync,
 * server-time and disconnect-on-destroy components, and hands the container, command factory,
 * dispatcher and sender to Initialise. The order matters because AddEngines and Initialise read
 * fields that InitializeComponentObjects and PopulateData set.
 */
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

internal sealed class NetworkBootstrap : NetworkHandlerRegistryBase, INetworkInitialisation
{
    private IEntitySystemContext _context;
    private IContainer _container;

    private INetworkConnectionClient _networkConnection;
    private ICommandDispatcher _networkEventHandler;
    private NetworkSender _inputComponentForTesting;
    private WeaponAimReporter _messageComponent;
    private CommandFactory2 _inputTestService;
    private IMonoBehaviourFactory _monoBehaviourFactory;

    public NetworkBootstrap(IEntitySystemContext context, IContainer container, IMonoBehaviourFactory monoBehaviourFactory)
    {
        _context = context;
        _monoBehaviourFactory = monoBehaviourFactory;
        _container = container;

        InitializeComponentObjects();
        AddListenerEngines();
    }

    public void Start()
    {
        // Keeps the player running while the window is unfocused, set before connecting.
        Application.runInBackground = true;

        _networkConnection.Connect(MachineRegistry.DefaultName, MachineRegistry.InvalidId);
    }

    private void AddEngines()
    {
        _monoBehaviourFactory.Build<NetworkMachineSyncUnityClient>(NetworkMachineSyncUnityClient);
        _monoBehaviourFactory.Build<ServerTimeClientTicker>(() => { return SharedComponentLocator.GetInstance().GetOrAddComponent<ServerTimeClientTicker>(); });
        // The disconnection component is given the connection, so PopulateData must already have
        // created it.
        SharedComponentLocator.GetInstance().GetOrAddComponent<NetworkDisconnectionOnDestroyClient>().networkConnection = _networkConnection;

    }
    private void AddCommonTestEngines()
    {
        _context.AddComponent(new CharacterInputSender());
    }

    private void InitializeComponentObjects()
    {
        var networkView = SharedComponentLocator.GetInstance().GetOrAddComponent<UnityEngine.NetworkView>();
        // Resets the shared NetworkView to the default view ID.
        networkView.viewID = default(UnityEngine.NetworkViewID);

        _networkEventHandler = new CommandRegistry();

        _inputComponentForTesting = _container.Build<NetworkSender>();
        _inputTestService = _container.Build<CommandFactory2>();
        _messageComponent = _container.Build<WeaponAimReporter>();

        PopulateData();
    }
    private void PopulateData()
    {
        UnityNetworkClient networkClient = new UnityNetworkClient();
        networkClient.SetDispatcher(_networkEventHandler);
        _networkConnection = networkClient;

        // The connection event handler lives on its own new GameObject and reports status to the
        // same dispatcher the client uses.
        GameObject go = new GameObject(ResourceStrings.Lookup(-700161180));
        var eventHandler = go.AddComponent<NetworkConnectionEventHandlerUnityClient>();
        eventHandler.connectionStatusHandler = new ConnectionStatusListener(_networkEventHandler);

        _messageComponent.SetReporterTarget(SharedComponentLocator.GetInstance().GetOrAddComponent<DataSenderClientUnity>());
    }

    private void AddListenerEngines()
    {
        AddCommonTestEngines();
        AddEngines();
        Initialise(_container, _inputTestService, _networkEventHandler, _inputComponentForTesting);
    }

    /// <summary>
    /// Serves as the factory delegate for Build, fetching or adding the component on the shared
    /// locator.
    /// </summary>
    static NetworkMachineSyncUnityClient NetworkMachineSyncUnityClient()
    {
        return SharedComponentLocator.GetInstance().GetOrAddComponent<NetworkMachineSyncUnityClient>();
    }

}
