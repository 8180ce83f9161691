using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// An entity turned invisible (cloak): radar stops reporting it, its toggle listeners hear it went off and the cloak starts. The counterpart of ResetSessionCommand.
/// </summary>
internal sealed class InvisibilityHandler : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    CommandData _payload;

    [Inject]
    internal CombatEventHub TimerService { private get; set; }

    [Inject]
    internal RadarSpottingTracker AudioService { private get; set; }

    [Inject]
    internal CloakEngine SessionService { private get; set; }

    public ICommand Inject(object dependency)
    {
        // A payload of any other type leaves the field null, and Execute then throws.
        _payload = dependency as CommandData;
        return this;
    }

    public void Execute()
    {
        AudioService.IgnoreEntity(_payload.EntityId);
        TimerService.RaiseToggled(_payload.EntityId, false);
        SessionService.BeginInvisibility(_payload.EntityId);
    }
}
