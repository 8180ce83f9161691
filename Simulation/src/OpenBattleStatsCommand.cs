/*
 * Marks the game as ended, sends false to the injected bool event source, then shows the battle
 * stats screen.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class OpenBattleStatsCommand : ICommand
{
    [Inject]
    public GameEndState PrimaryService { private get; set; }

    [Inject]
    public GuiScreenManager ScreenService { private get; set; }

    [Inject]
    public BoolEventSource InputService { private get; set; }

    public void Execute()
    {
        PrimaryService.SetHasEnded(true);

        InputService.Notify(false);
        
        ScreenService.SetScreenState(GuiScreens.BattleStatsScreen, GuiInputType.Show);
    }
}
