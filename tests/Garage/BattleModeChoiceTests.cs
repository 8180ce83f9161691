using System;
using Mothership;
using UnityEngine;
using Xunit;

// Choosing a battle mode: in the garage, the player opens the planet dialogue with its key and clicks a
// mode's button (or presses the mode's key); the mode is picked and the battle countdown screen opens, which
// queues for that mode.
namespace Tests.Garage
{
public class BattleModeChoiceTests : IDisposable
{
    const int PlanetKey = -700118661, NormalBattleKey = -700114595, RankedKey = -700114266;

    readonly int rankedTier = GameServicesServer.State.RankedTier;

    public BattleModeChoiceTests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        GameServicesServer.State.RankedTier = rankedTier;
        CachedGameData.lastRewardId = CachedGameData.lastSlotId = null;
        GameConnections.CloseAll();
    }

    [Fact]
    public void TheClassicButtonOpensTheCountdownForClassicMode()
    {
        GarageLogIn.LogIn("modes-" + Guid.NewGuid().ToString("N"));
        GarageRoot.WaitUntilOpen();
        EnterPlanetDialogue dialogue = UnityEngine.Object.FindObjectOfType<EditorContext>().GetComponentInChildren<EnterPlanetDialogue>(true);

        GarageRoot.Press(PlanetKey);
        Assert.True(dialogue.IsActive(), "the planet dialogue never opened: " + GarageRoot.Get<GuiScreenManager>().GetShortCutMode());
        UIStandIn.Click(dialogue.classicModeButton.gameObject);

        Assert.Equal(GuiScreens.BattleCountdown, GarageRoot.Get<GuiScreenManager>().GetActiveScreen());
        Assert.Equal(GameModeType.ClassicMode, GarageRoot.Get<GameModeProvider>().GetGameMode());
    }

    // The planet dialogue's shortcut keys: ranked battles need the robot to reach the ranked tier the game
    // services set; a robot below it (a new account's robot, one chassis cube, is of tier 2, the ranked tier here
    // is 3) can't pick them, so the ranked key leaves the dialogue open, and the normal battle key, which has no
    // such gate, opens the countdown for a normal battle.
    [Fact]
    public void TheRankedKeyIsRefusedBelowTheRankedTierAndTheBattleKeyIsNot()
    {
        GameServicesServer.State.RankedTier = 3;
        CachedGameData.lastRewardId = CachedGameData.lastSlotId = null;
        GarageLogIn.LogIn("modekeys-" + Guid.NewGuid().ToString("N"));
        GarageRoot.WaitUntilOpen();
        GuiScreenManager screens = GarageRoot.Get<GuiScreenManager>();

        GarageRoot.Press(PlanetKey);
        GarageRoot.Press(RankedKey);
        Assert.Equal(GuiScreens.EnterPlanetDialogue, screens.GetActiveScreen());

        GarageRoot.Press(NormalBattleKey);
        Assert.Equal(GuiScreens.BattleCountdown, screens.GetActiveScreen());
        Assert.Equal(GameModeType.Normal, GarageRoot.Get<GameModeProvider>().GetGameMode());
    }
}
}
