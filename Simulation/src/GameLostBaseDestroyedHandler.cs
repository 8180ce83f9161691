/// <summary>
/// Marks the match as lost, resumes the injected host, then passes the result info held in the
/// injected ValueSerializer to the effect placer with a callback that builds and runs a
/// DefeatCommand. Inject must run before Execute.
/// </summary>
internal sealed class GameLostBaseDestroyedHandler: Svelto.Command.IInjectableCommand<object>
{
    public Svelto.Command.ICommand Inject(object value)
    {
        // The as cast leaves payload null for any value that is not a ValueSerializer, and Execute then
        // needs payload to read ChecksumResultInfo.
        payload = value as ValueSerializer;

        return this;
    }

    public void Execute()
    {
        GameStateManager.SetResult(Simulation.GameStateResult.Lost);
        GameStateHost.Resume();

        PromptService.PlaceEffect(payload.Value, () =>
            {
                var cmd = CommandBuilder.Build<DefeatCommand>();

                cmd.Execute();
            });
    }

    [Svelto.IoC.Inject]
    public CommandFactory2 CommandBuilder { private get; set; }

    [Svelto.IoC.Inject]
    public EffectPlacer PromptService { private get; set; }

    [Svelto.IoC.Inject]
    internal WeaponAimReporter GameStateHost { private get; set; }

    [Svelto.IoC.Inject]
    public GameEndState GameStateManager { private get; set; }

    private ValueSerializer payload;
}
