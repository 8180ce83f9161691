using Mothership;
using Svelto.Command;

internal sealed class SurrenderCommand : IInjectableCommand<int>
{
    // Dependencies
    [Svelto.IoC.Inject]
    internal NetworkSender EventDispatcher { private get; set; }

    [Svelto.IoC.Inject]
    internal ProgressTimer SurrenderService { private get; set; }

    public ICommand Inject(int value)
    {
        requestValue = value;
        return this;
    }

    public void Execute()
    {
        ValueSnapshot snapshot = new ValueSnapshot(requestValue, MachineRegistry.GetElapsedSeconds());
        EventDispatcher.SendEvent(NetworkEvents.NetworkEvent.SurrenderRequest, snapshot);
        SurrenderService.RequestFinish();
    }

    private int requestValue;
}
