using System;
using Svelto.IoC;

/// <summary>
/// Tells its listeners each time the garage has finished loading a robot into the world.
/// </summary>
internal sealed class IEventDispatcher2 : IDependencyAware
{
    [Inject]
    internal CubeLoader RobotLoader { private get; set; }

    public void OnDependenciesInjected()
    {
        RobotLoader.AddCubeListener(garageSlot => _onRobotLoaded());
    }

    public void AddListener(Action listener)
    {
        _onRobotLoaded += listener;
    }

    public void RemoveListener(Action listener)
    {
        _onRobotLoaded -= listener;
    }

    Action _onRobotLoaded = delegate { };
}
