using Svelto.Command;
using Svelto.Factories;
using Svelto.IoC;

/// <summary>
/// Starts switching the world out and announces the local machine's spawn as a network event.
/// </summary>
sealed class SpawnMachineCommand3 : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    MachineStateData _data;
    ICommandDispatcher _dispatcher;

    [Inject] public WorldSwitcher MachineSpawner { private get; set; }
    [Inject] public MachineBuilder2 MachineRegistry { private get; set; }
    [Inject] public IMonoBehaviourFactory MonoBehaviourFactory { private get; set; }
    [Inject] public IPlayerLevel PlayerLevel { private get; set; }
    [Inject] public ApplicationEvents MachineDataProvider { private get; set; }

    public ICommand Inject(object data)
    {
        _data = data as MachineStateData;
        return this;
    }

    public void Execute()
    {
        SpawnMachine();
    }

    public ICommand SetEventDispatcher(ICommandDispatcher dispatcher)
    {
        _dispatcher = dispatcher;
        return this;
    }

    void SpawnMachine()
    {
        MachineSpawner.BeginSwitchOut();
        string playerName = ServiceLocator.GetInstance().GetUserName();
        MachineViewContext machineView = MachineDataProvider.GetMachineView(playerName);
        // The beam packet carries the spawn stage, position and rotation plus the centre of mass
        // of the first module's rigid body.
        BeamSyncPacket packet = new BeamSyncPacket(_data.stage, -1, _data.position, _data.rotation, playerName, 0, machineView.moduleList[0].rigidBody.centerOfMass);
        // The dispatcher must be set through SetEventDispatcher before Execute runs.
        _dispatcher.Dispatch<NetworkEvents.NetworkLocalEvent>(NetworkEvents.NetworkLocalEvent.OnMachineSpawned, new object[] { packet });
    }
}
