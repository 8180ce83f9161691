using System.Collections;
using Fabric;
using Simulation;
using Svelto.Command;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Tasks;

/// <summary>
/// Shows the victory screen for the pit mode with the local player's name, then opens the battle
/// stats screen once the label animation has finished. The counterpart of PitDefeatCommand.
/// </summary>
internal sealed class PitGameWonHandler : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    ValueSerializer _payload;

    [Inject]
    public IGameObjectFactory GameObjectFactory { private get; set; }

    [Inject]
    public GameEndState ResultPresenter { private get; set; }

    [Inject]
    public GuiScreenManager GuiController { private get; set; }

    [Inject]
    public BoolEventSource HudController { private get; set; }

    [Inject]
    public NameIdRegistry LabelFormatter { private get; set; }

    [Inject]
    public TargetRegistry TargetSelector { private get; set; }

    [Inject]
    internal WeaponAimReporter BattleStats { private get; set; }

    public ICommand Inject(object value)
    {
        _payload = value as ValueSerializer;
        return this;
    }

    public void Execute()
    {
        ResultPresenter.SetResult(GameStateResult.Won);
        HudController.Notify(true);
        BattleStats.Resume();

        UnityEngine.GameObject gameObject = GameObjectFactory.Build(ResourceStrings.Lookup(-700161229));
        gameObject.GetComponent<VictoryLabelSetter>().SetVictoryLabel(string.Format(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700161238)), LabelFormatter.GetName(TargetSelector.GetPlayerId())));
        EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700115921), EventAction.PlaySound);
        TaskRunner.Instance.Run(ShowPopUpAfterBattleEnd(gameObject.GetComponent<UnityEngine.Animation>()), true);
    }

    IEnumerator ShowPopUpAfterBattleEnd(UnityEngine.Animation victoryAnimation)
    {
        while (victoryAnimation.isPlaying)
        {
            yield return null;
        }
        GuiController.SetScreenState(GuiScreens.BattleStatsScreen, GuiInputType.Show);
    }
}
