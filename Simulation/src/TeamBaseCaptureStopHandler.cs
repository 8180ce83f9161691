using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// A team base's capture stopped: the team base service hears it for the base's team.
/// </summary>
internal sealed class TeamBaseCaptureStopHandler : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    BurstFireRequest _payload;

    [Inject]
    public EffectService ItemService { private get; set; }

    public ICommand Inject(object dependency)
    {
        // A payload of any other type leaves the field null, and Execute then throws.
        _payload = dependency as BurstFireRequest;
        return this;
    }

    public void Execute()
    {
        ItemService.OnCaptureStopped(_payload.teamId);
    }
}
