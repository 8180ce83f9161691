/*
 * Forwards each stat entry of every shot group in the injected input to the command router, tagged
 * with its group's id. Inject must receive a CommandInput, since the `as` cast otherwise leaves
 * input null for Execute.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ProcessEntriesCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private CommandInput input;
    private CommandRouter commandService;

    [Inject]
    public CommandRouter CommandService
    {
        get { return commandService; }
        set { commandService = value; }
    }

    public ICommand Inject(object dependency)
    {
        input = dependency as CommandInput;
        return this;
    }

    public void Execute()
    {
        // Groups and shots are visited in list order, so the router gets updates group by group.
        for (int i = 0; i < input.Groups().Count; i++)
        {
            ShotGroup group = input.Groups()[i];
            for (int j = 0; j < group.GetShots().Count; j++)
            {
                InGameStatEntry entry = group.GetShots()[j];
                CommandService.UpdateStat(group.GetGroupId(), entry.GetStat(), entry.GetValue());
            }
        }
    }
}
