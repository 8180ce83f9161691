/*
 * A command whose Inject ignores its argument and whose Execute does no work.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class PlaceholderCommand : IInjectableCommand<object>
{
    [Inject]
    public CubeEffectsController MatchConfig { private get; set; }

    [Inject]
    public TargetViewRegistry PlayerLoadout { private get; set; }

    [Inject]
    public CommandFactory2 ProgressTracker { private get; set; }

    public ICommand Inject(object data)
    {
        return this;
    }

    public void Execute()
    {
    }
}
