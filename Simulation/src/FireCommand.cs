using System;
using Utility;
using Svelto.Command;
using Svelto.Command.Dispatcher;

/// <summary>
/// Turns a transform snapshot into a firing event for the cube object it names, skipping snapshots
/// whose state identifies a player.
/// </summary>
internal sealed class FireCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand
{
	private PlayerTransformSnapshot snapshot;

    private TargetRegistry targetFilter;
    private CubePrefabProvider objectLocator;
    private FiringObservable firingDispatcher;

	[Svelto.IoC.Inject]
    public TargetRegistry TargetFilter
    {
        private get
        {
            return targetFilter;
        }
        set
        {
            targetFilter = value;
        }
    }

	[Svelto.IoC.Inject]
    public CubePrefabProvider ObjectLocator
    {
        private get
        {
            return objectLocator;
        }
        set
        {
            objectLocator = value;
        }
    }

	[Svelto.IoC.Inject]
    public FiringObservable FiringDispatcher
    {
        private get
        {
            return firingDispatcher;
        }
        set
        {
            firingDispatcher = value;
        }
    }
	
	public Svelto.Command.ICommand Inject(object data)
	{
		// A non-snapshot payload becomes null, and Execute would then throw before reaching the
		// try block.
		snapshot = data as PlayerTransformSnapshot;
		return this;
	}
	
	public void Execute()
	{
        bool isPlayer = TargetFilter.IsPlayer(TargetType.Player, snapshot.state);
        if (!isPlayer)
        {
            try
            {
                UnityEngine.GameObject cubeObject = ObjectLocator.FindCubeObject(snapshot.color, snapshot.state);
                if (!IsMissing(cubeObject))
                {
                    // The origin is the position advanced by one velocity step, and the velocity
                    // also serves as the direction.
                    UnityEngine.Vector3 origin = snapshot.position + snapshot.velocity;
                    UnityEngine.Vector3 direction = snapshot.velocity;
                    int instanceID = cubeObject.GetInstanceID();
                    Simulation.FiringInfo parameter = new Simulation.FiringInfo(instanceID, direction, origin);
                    FiringDispatcher.Dispatch(ref parameter);
                }
            }
            catch (Exception e)
            {
                Utility.Console.LogException(e);
            }
        }
	}
	
    private bool IsMissing(UnityEngine.GameObject cubeObject)
    {
		return cubeObject == null;
    }
}
