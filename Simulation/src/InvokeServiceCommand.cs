/*
 * Command whose execution only calls MarkReadyOnDisconnect on the injected GameplayEventListener.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class InvokeServiceCommand : ICommand
{
    [Inject]
    internal GameplayEventListener Service { private get; set; }

    public void Execute()
    {
        Service.MarkReadyOnDisconnect();
    }
}
