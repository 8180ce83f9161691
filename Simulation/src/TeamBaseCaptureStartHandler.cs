/*
 * Passes the team id from the injected BurstFireRequest to the effect service's OnCaptureStarted;
 * Inject must run first because Execute reads the stored request.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class TeamBaseCaptureStartHandler : IInjectableCommand<object>
{
    private BurstFireRequest _request;

    [Inject]
    public EffectService ItemService { private get; set; }

    public ICommand Inject(object dependency)
    {
        _request = dependency as BurstFireRequest;
        return this;
    }

    public void Execute()
    {
        ItemService.OnCaptureStarted(_request.teamId);
    }
}
