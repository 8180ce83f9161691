using Svelto.Command;
using Svelto.IoC;

internal sealed class PersistCommand : ICommand
{
    public PersistCommand()
    {
    }
    [Inject]
    public GameEventHub Store
    {
        private get
        {
            return this.eventHub;
        }
        set
        {
            this.eventHub = value;
        }
    }

    /// <summary>
    /// Its only effect is raising the injected hub's simple event.
    /// </summary>
    public void Execute()
    {
        this.Store.RaiseSimple();
    }

    private GameEventHub eventHub;
}
