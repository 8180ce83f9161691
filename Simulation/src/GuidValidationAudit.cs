using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// The server validated this game's id: records it in the log with the connection it answered.
/// </summary>
internal sealed class GuidValidationAudit : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    ValueSerializer _payload;

    public ICommand Inject(object dependency)
    {
        // A payload of any other type leaves the field null, and Execute then throws.
        _payload = dependency as ValueSerializer;
        return this;
    }

    public void Execute()
    {
        Utility.Console.Log("GuidValidationAudit: game id validated for connection " + _payload.Value);
    }
}
