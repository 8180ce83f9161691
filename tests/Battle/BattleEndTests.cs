using System;
using Tests.Multiplayer;
using Xunit;

// Win or lose (job 22), the losing side: in the running two-player battle the player surrenders from the battle's
// pause menu; the battle server ends the game, the player's game-lost handler records the loss and opens the
// battle stats screen.
namespace Tests.Battle
{
public class BattleEndTests : IDisposable
{
    readonly MultiplayerBattle battle = new MultiplayerBattle();

    public void Dispose()
    {
        battle.Dispose();
    }

    [Fact]
    public void ThePlayersSurrenderFromThePauseMenuLosesTheGame()
    {
        battle.Enter();
        Assert.True(Frames.RunUntil(() => { lock (battle.Opponent.Events) return battle.Opponent.Events.Contains(BattleServer.RegisterNewMachine); }, 20), "the player never spawned\n" + MultiplayerBattle.Errors());

        battle.Root.container.Build<IPauseMenuController>().Clicked(ButtonType.Surrender);

        Assert.True(Frames.RunUntil(() => battle.Root._guiScreenManager.GetActiveScreen() == GuiScreens.BattleStatsScreen, 20), "no stats screen\n" + MultiplayerBattle.Errors());
        Assert.Equal(Simulation.GameStateResult.Lost.ToString(), battle.Root.container.Build<GameEndState>().GetResultName());
    }
}
}
