using Svelto.Command;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Tasks;
using System.Collections;
using UnityEngine;

internal sealed class BattleWonCommand : ICommand
{
    [Inject]
    public CommandFactory2 SceneFactory { private get; set; }

    [Inject]
    public TargetRegistry TeamLookup { private get; set; }

    [Inject]
    public TargetRegistry2 ShieldChecker { private get; set; }

    [Inject]
    public IGameObjectFactory GameObjectFactory { private get; set; }

    [Inject]
    public GameEndState BattleState { private get; set; }

    [Inject]
    public GuiScreenManager GuiNavigator { private get; set; }

    [Inject]
    public BoolEventSource InputLocker { private get; set; }

    [Inject]
    internal WeaponAimReporter BattleCleaner { private get; set; }

    /// <summary>
    /// The result is recorded and input locked before any screen or sound follows.
    /// </summary>
    public void Execute()
    {
        BattleState.SetResult(Simulation.GameStateResult.Won);
        InputLocker.Notify(true);
        BattleCleaner.Resume();
        // SendCommand runs only if the local player is still a target in ShieldChecker.
        if (ShieldChecker.ContainsTarget(TargetType.Player, TeamLookup.GetPlayerId()))
        {
            SendCommand sendCommand = SceneFactory.Build<SendCommand>();
            sendCommand.Execute();
        }
        ShowVictory();
    }

    private void ShowVictory()
    {
        GameObject victoryObject = GameObjectFactory.Build(ResourceStrings.Lookup(-700161083));
        Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700115921), Fabric.EventAction.PlaySound);
        TaskRunner.Instance.Run(WaitForBattleStats(victoryObject.GetComponent<Animation>()), true);
    }

    /// <summary>
    /// Waits for the victory animation to end before showing the stats screen, checking once per
    /// frame.
    /// </summary>
    private IEnumerator WaitForBattleStats(Animation waitAnimation)
    {
        while (waitAnimation.isPlaying)
        {
            yield return null;
        }
        GuiNavigator.SetScreenState(GuiScreens.BattleStatsScreen, GuiInputType.Show);
    }
}
