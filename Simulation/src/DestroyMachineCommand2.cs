/*
 * Sends a MachineDestroyed network event carrying the player id read from the injected
 * TargetRegistry, packed in a BinaryPayload2.
 */
using Svelto.IoC;

internal sealed class DestroyMachineCommand2 : Svelto.Command.ICommand {
    private NetworkSender dispatcher;
    private TargetRegistry gameState;

    [Inject]
    internal NetworkSender Dispatcher {
        private get {
            return dispatcher;
        }

        set {
            dispatcher = value;
        }
    }

    [Inject]
    internal TargetRegistry GameState {
        get {
            return gameState;
        }

        set {
            gameState = value;
        }
    }

    /// <summary>
    /// Both properties must be injected before Execute runs, since neither is checked for null.
    /// </summary>
    public void Execute() {
        BinaryPayload2 eventData = new BinaryPayload2();
        eventData.Value = GameState.GetPlayerId();
        Dispatcher.SendEvent(NetworkEvents.NetworkEvent.MachineDestroyed, eventData);
    }
}
