using Svelto.Command;

internal sealed class FusionTowerModelCommand : ICommand
{
    // Dependencies
    [Svelto.IoC.Inject]
    public NetworkSender EventDispatcher { private get; set; }

    public void Execute()
    {
        EventDispatcher.__n1b9261364aa6ed20fd89d6e6(NetworkEvents.NetworkEvent.RequestFusionTowerModel, new BinaryPayload2());
    }
}
