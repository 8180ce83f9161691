using Svelto.Command;
using Svelto.IoC;

sealed class RefreshPlayerDataCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private FloatMessage message;

    [Inject]
    public GameTimeProvider Inventory { private get; set; }

    [Inject]
    public LobbyStartCountdown Refresh { private get; set; }

    [Inject]
    public AltimeterManager Healing { private get; set; }

    public ICommand Inject(object data)
    {
        message = data as FloatMessage;
        return this;
    }

    /// <summary>
    /// Message must be a FloatMessage: Inject yields null for any other type, and Execute would
    /// then throw. The clock is set before it is started.
    /// </summary>
    public void Execute()
    {
        Inventory.SetTime(message.Value2);
        Inventory.StartClock();
        Refresh.Stop();
        Healing.Reset();
    }
}
