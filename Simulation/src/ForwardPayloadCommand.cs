/*
 * Command that receives a BoolListSnapshot through Inject and, when executed, passes that
 * snapshot's flags to the injected ProgressTimer's ProcessItems.
 */
using Svelto.Command;

internal sealed class ForwardPayloadCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand {
    private BoolListSnapshot snapshot;
    public ForwardPayloadCommand() {
    }
    [Svelto.IoC.Inject]
    internal ProgressTimer CommandHandler {
        private get { return commandHandler; }
        set {
            commandHandler = value;
        }
    }
    private ProgressTimer commandHandler;
    public Svelto.Command.ICommand Inject(object dependency) {
        snapshot = dependency as BoolListSnapshot;
        return this;
    }
    /// <summary>
    /// Inject has to run before this; snapshot holds whatever Inject last received.
    /// </summary>
    public void Execute() {
        CommandHandler.ProcessItems(snapshot.GetFlags());
    }
}
