using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Command that reads rotation and level from a CubeInfoSerializer payload and passes them to the
/// event bus.
/// </summary>
internal sealed class ForwardMessageCommand :
    IInjectableCommand<object>,
    Svelto.Command.Dispatcher.IInjectableCommand,
    ICommand
{
    private CubeInfoSerializer messageData;

    private EventBus messageBus;

    [Inject]
    internal EventBus MessageBus
    {
        private get
        {
            return messageBus;
        }
        set
        {
            messageBus = value;
        }
    }

    public ICommand Inject(object value)
    {
        // A payload of another type becomes null here, and Execute would then throw.
        messageData = value as CubeInfoSerializer;
        return this;
    }

    public void Execute()
    {
        MessageBus.RaiseCubeInfo(messageData.rotation, messageData.level);
    }
}
