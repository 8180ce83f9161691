using Svelto.Command;

internal sealed class FusionTowerModelCommand : ICommand
{
    // Dependencies
    [Svelto.IoC.Inject]
    public NetworkSender EventDispatcher { private get; set; }

    public void Execute()
    {
        EventDispatcher.SendEvent(NetworkEvents.NetworkEvent.RequestFusionTowerModel, new BinaryPayload2());
    }
}
