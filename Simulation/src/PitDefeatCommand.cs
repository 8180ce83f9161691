/*
 * Handles a defeat. Execute records a lost result, notifies the HUD with false and resumes the
 * injected stats. It then builds a screen object labelled with the name of the first player target
 * in the payload's group. A task waits for that object's animation to stop playing, then plays a
 * close sound and shows the battle stats screen.
 */
using System.Collections;
using System.Collections.Generic;
using Fabric;
using Simulation;
using Svelto.Command;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Tasks;

internal sealed class PitDefeatCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private ValueSerializer _payload;

    [Inject]
    public CommandFactory2 GameData { private get; set; }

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
    internal WeaponAimReporter BattleStats
    {
        private get;
        set;
    }

    public void Execute()
    {
        ResultPresenter.SetResult(GameStateResult.Lost);
        HudController.Notify(false);
        BattleStats.Resume();
        ShowLostScreenAndPopUpAfterBattleEnd();
    }

    public ICommand Inject(object value)
    {
        // Inject must run before Execute; a payload that is not a ValueSerializer leaves _payload
        // null, and Execute then fails at _payload.Value.
        _payload = value as ValueSerializer;
        return this;
    }

    private void ShowLostScreenAndPopUpAfterBattleEnd()
    {
        UnityEngine.GameObject gameObject = GameObjectFactory.Build(ResourceStrings.Lookup(-700161229));
        IList<int> targetsInGroup = TargetSelector.GetTargetsInGroup(TargetType.Player, _payload.Value);
        // Only the first target is used, so the group must hold at least one.
        int num = targetsInGroup[0];
        gameObject.GetComponent<VictoryLabelSetter>().SetVictoryLabel(string.Format(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700161238)), LabelFormatter.GetName(num)));
        EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.Pit_End_Defeated), EventAction.PlaySound);
        TaskRunner.Instance.Run(ShowPopUpAfterBattleEnd(gameObject.GetComponent<UnityEngine.Animation>()), true);
    }

    private IEnumerator ShowPopUpAfterBattleEnd(UnityEngine.Animation victoryAnimation)
    {
        // Yields once per step until the animation stops, so the stats screen opens only after the
        // animation ends.
        while (victoryAnimation.isPlaying)
        {
            yield return null;
        }
        EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.Gui_LevelUp_Close), EventAction.PlaySound);
        GuiController.SetScreenState(GuiScreens.BattleStatsScreen, GuiInputType.Show);
    }
}
