/*
 * Builds a LoadGarageCommand through the injected factory and executes it immediately on every Run
 * call.
 */
using Svelto.IoC;

internal sealed class CommandRunner
{
    [Inject]
    public TargetViewRegistry Config
    {
        private get; set;
    }

    [Inject]
    public CommandFactory2 Factory
    {
        private get; set;
    }

    public void Run()
    {
        LoadGarageCommand command = Factory.Build<LoadGarageCommand>();
        command.Execute();
    }
}
