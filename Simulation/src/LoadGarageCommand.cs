/*
 * Resets saved state, applies the layout for the current player's ID and then runs a confirm
 * command. This order means the layout lands on cleared data before confirmation.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class LoadGarageCommand : ICommand
{
    public LoadGarageCommand()
    {
    }

    #region Inject stuff

    [Inject]
    public CommandFactory2 ServiceBuilder { private get; set; }

    [Inject]
    public TargetRegistry LayoutSource { private get; set; }

    [Inject]
    public SaveStateService SaveStateService { private get; set; }

    #endregion

    public void Execute()
    {
        this.SaveStateService.ResetData();
        ApplyLayoutCommand commandInstance = this.ServiceBuilder.Build<ApplyLayoutCommand>();
        commandInstance.Inject(this.LayoutSource.GetPlayerId());
        commandInstance.Execute();
        ConfirmCommand commandInstance2 = this.ServiceBuilder.Build<ConfirmCommand>();
        commandInstance2.Execute();
    }
}
