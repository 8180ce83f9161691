/*
 * Handles a lost battle. It records the Lost result, notifies player control with false and calls
 * Resume on the HUD aim reporter. It then builds a results object, posts a sound event, and runs a
 * coroutine that shows the battle stats screen once the results object's Animation stops playing.
 */
using System.Collections;
using UnityEngine;
using Svelto.Command;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Tasks;

sealed class DefeatCommand : ICommand
{
    [Inject] public CommandFactory2 Config { private get; set; }
    [Inject] public IGameObjectFactory GameObjectFactory { private get; set; }
    [Inject] public GameEndState BattleResults { private get; set; }
    [Inject] public GuiScreenManager GuiScreenManager { private get; set; }
    [Inject] public BoolEventSource PlayerControl { private get; set; }
    [Inject] internal WeaponAimReporter BattleHud { private get; set; }

    public void Execute()
    {
        BattleResults.SetResult(Simulation.GameStateResult.Lost);
        PlayerControl.Notify(false);
        BattleHud.Resume();

        GameObject results = GameObjectFactory.Build(ResourceStrings.Lookup(-700161068));
        Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700115770), Fabric.EventAction.PlaySound);

        // Assumes the built object carries an Animation component. The stats screen waits for the
        // animation because the coroutine polls isPlaying once per frame.
        TaskRunner.Instance.Run(HandleResultsAnimation(results.GetComponent<Animation>()), true);
    }

    IEnumerator HandleResultsAnimation(Animation anim)
    {
        while (anim.isPlaying)
        {
            yield return null;
        }

        GuiScreenManager.SetScreenState(GuiScreens.BattleStatsScreen, GuiInputType.Show);
    }
}
