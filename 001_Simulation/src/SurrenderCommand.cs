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
        EventDispatcher.__n1b9261364aa6ed20fd89d6e6(NetworkEvents.NetworkEvent.SurrenderRequest, snapshot);
        SurrenderService.RequestFinish();
    }

    private int requestValue;
}
