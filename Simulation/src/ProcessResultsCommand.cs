/*
 * Handles a message carrying a float when results are processed. Inject stores the argument as a
 * FloatMessage. Execute passes its Value2 to the injected time provider and starts it, then stops
 * the lobby countdown and resets the altimeter manager. All three services are set through Svelto
 * injection, and Inject must precede Execute.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;

internal sealed class ProcessResultsCommand : IInjectableCommand<object>, IInjectableCommand, ICommand
{
    private FloatMessage message;

    private GameTimeProvider resultsProcessor;

    private LobbyStartCountdown resultsStore;

    private AltimeterManager resultsNotifier;

    [Svelto.IoC.Inject]
    public GameTimeProvider ResultsProcessor
    {
        private get
        {
            return resultsProcessor;
        }
        set
        {
            resultsProcessor = value;
        }
    }

    [Svelto.IoC.Inject]
    public LobbyStartCountdown ResultsStore
    {
        private get
        {
            return resultsStore;
        }
        set
        {
            resultsStore = value;
        }
    }

    [Svelto.IoC.Inject]
    public AltimeterManager ResultsNotifier
    {
        private get
        {
            return resultsNotifier;
        }
        set
        {
            resultsNotifier = value;
        }
    }

    public ICommand Inject(object value)
    {
        message = value as FloatMessage;
        return this;
    }

    public void Execute()
    {
        // The time is set before Start, so the provider starts from the message's value.
        ResultsProcessor.SetTime(message.Value2);
        ResultsProcessor.Start();
        ResultsStore.Stop();
        ResultsNotifier.Reset();
    }
}
