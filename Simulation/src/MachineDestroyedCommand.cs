using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// A player's machine was destroyed (the payload's Value is the player id): frees a respawn point for it, sending that point's position and rotation back to the player.
/// </summary>
internal sealed class MachineDestroyedCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    BinaryPayload2 _payload;

    [Inject]
    public SpawningPointProvider SpawningPoints { private get; set; }

    [Inject]
    public NetworkEventDispatcher3 EventDispatcher { private get; set; }

    public ICommand Inject(object dependency)
    {
        // A payload of any other type leaves the field null, and Execute then throws.
        _payload = dependency as BinaryPayload2;
        return this;
    }

    public void Execute()
    {
        SpawningPoint spawnPoint = SpawningPoints.GetSpawnPoint(0);
        MachineStateData machineState = new MachineStateData(spawnPoint.transform.position, spawnPoint.transform.rotation, _payload.Value);
        EventDispatcher.SendEventToPlayer(NetworkEvents.NetworkEvent.FreeRespawnPoint, _payload.Value, machineState);
    }
}
