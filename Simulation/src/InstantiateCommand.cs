using Svelto.Command;

internal sealed class InstantiateCommand : RemoteMachineSpawner, IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    public InstantiateCommand()
    {
    }

    public ICommand Inject(object value)
    {
        // A value that is not a BeamSyncPacket becomes null here and makes Execute throw.
        this.packet = (value as BeamSyncPacket);
        return this;
    }

    public void Execute()
    {
        this.SpawnRemoteMachine(this.packet.slotIndex, this.packet.effectType, null, this.packet.position, this.packet.rotation, this.packet.prefabName, this.packet.ownerId);
    }

    private BeamSyncPacket packet;
}
