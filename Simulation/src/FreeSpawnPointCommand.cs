/*
 * Reads the spawn point at the stored index and builds a machine state from its position, its
 * rotation and the payload value. It then sends that state to the player as a FreeSpawnPoint
 * network event.
 */
using UnityEngine;
using Svelto.Command;
using Svelto.IoC;

class FreeSpawnPointCommand : IInjectableCommand<object>
{
    public FreeSpawnPointCommand()
    {
    }
    
    [Inject]
	public SpawningPointProvider SpawningPoints { private get; set; }

    [Inject]
	public NetworkEventDispatcher3 EventDispatcher { get; set; }
    
	public ICommand Inject(object data)
	{
        // A payload that isn't a StringPayload leaves cmd null, and Execute then throws.
        this.cmd = data as StringPayload;
		return (this);
	}

	public void Execute()
	{
		FreeSpawnPoint ();
    }

	/// <summary>
	/// Virtual so a subclass can change how the event is delivered.
	/// </summary>
	protected virtual void RaiseFreeSpawnPoint(int characterId, MachineStateData machineState)
	{
		EventDispatcher.SendEventToPlayer(NetworkEvents.NetworkEvent.FreeSpawnPoint, characterId, machineState);
	}

	private void FreeSpawnPoint()
	{
		SpawningPoint sp = SpawningPoints.GetSpawnPoint (lastSpawnPointIndex);
		// cmd.Value serves both as the state's last argument and as the character id sent with the
		// event.
		MachineStateData machineState = new MachineStateData (sp.transform.position, sp.transform.rotation, cmd.Value);
		RaiseFreeSpawnPoint (cmd.Value, machineState);
	}

	private StringPayload cmd;
	private int lastSpawnPointIndex;
}
