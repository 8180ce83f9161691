using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// A remote player opened a shield module: its matching shield starts opening at the rotation sent.
/// </summary>
internal sealed class ShieldOpener : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    ShieldOpenEventArgs _payload;

    [Inject]
    internal EntityMotionEngine ShieldMotion { private get; set; }

    public ICommand Inject(object dependency)
    {
        // A payload of any other type leaves the field null, and Execute then throws.
        _payload = dependency as ShieldOpenEventArgs;
        return this;
    }

    public void Execute()
    {
        ShieldMotion.ApplyRotation(_payload.playerId, _payload.moduleIndex, _payload.rotation);
    }
}
