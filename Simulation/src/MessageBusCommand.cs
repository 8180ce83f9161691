using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// A team mate spotted an enemy (the payload's Value is the enemy's player id): raises that enemy's alert level on the minimap.
/// </summary>
internal sealed class MessageBusCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    ValueSerializer _payload;

    [Inject]
    public MinimapEngine Minimap { private get; set; }

    public ICommand Inject(object dependency)
    {
        // A payload of any other type leaves the field null, and Execute then throws.
        _payload = dependency as ValueSerializer;
        return this;
    }

    public void Execute()
    {
        Minimap.AddAlertLevel(_payload.Value, 1);
    }
}
