using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// Starts the single-player battle's opponents: once its dependencies are in, it listens on the
/// single-player connection for the robots the service sends and asks for the first AI robot. Each
/// robot sent is spawned as the next AI, numbered from 1. A failed request shows the standard
/// error window. The listening ends with the battle's framework.
/// </summary>
internal sealed class UnitSpawner : IDependencyAware, IWaitForFrameworkDestruction
{
    [Inject]
    internal IRelationFactory SinglePlayerRequests { private get; set; }

    [Inject]
    internal IInjectableFactory SinglePlayerEvents { private get; set; }

    [Inject]
    internal PlayerMachineSpawner MachineSpawner { private get; set; }

    IDataProvider _events;
    int _aiCount;

    void IDependencyAware.OnDependenciesInjected()
    {
        _events = SinglePlayerEvents.Create();
        _events.Bind<IRobotSpawnListener, RobotSpawnData>(OnRobotSpawn);
        SinglePlayerRequests.Create<IRequestMarker>().SetAnswer(new ServiceAnswer(OnFailed)).Execute();
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        _events.UnbindAll();
    }

    void OnRobotSpawn(RobotSpawnData robot)
    {
        _aiCount++;
        MachineSpawner.SpawnPlayerMachine(robot.robotData, robot.colorData, string.Empty, robot.robotName, _aiCount);
    }

    void OnFailed(ServiceBehaviour behaviour)
    {
        ErrorWindow.ShowStandardErrorWindow(behaviour);
    }
}
