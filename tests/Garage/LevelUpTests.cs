using System;
using Mothership;
using Tests.Multiplayer;
using UnityEngine;
using Xunit;

// Level-up: the experience a battle awards the player (its score, which the game services keep) takes it past
// a level of the levels table. Back in the garage, its badge controller hears that there are unlocks to show and tells
// the level-up screen, which asks for the level-up; at the next change of screen (the player's garage key) it opens
// through the screen manager on the level reached, and its CPU counter counts up to the level's CPU maximum.
namespace Tests.Garage
{
public class LevelUpTests : IDisposable
{
    const int GarageKey = -700118362;
    public LevelUpTests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    [Fact]
    public void ExperienceFromABattleBringsALevelUp()
    {
        using (MultiplayerBattle battle = new MultiplayerBattle())
        {
            // the player's experience so far, short of the levels table's level 1 (1000 points): the win's award takes it past
            PlayerAccount account = GameServicesServer.State.AccountOf(battle.User);
            account.Experience = 950;
            battle.Enter();
            Assert.True(Frames.RunUntil(() => { lock (battle.Opponent.Events) return battle.Opponent.Events.Contains(BattleServer.RegisterNewMachine); }, 20), "the player never spawned\n" + MultiplayerBattle.Errors());

            // the opponent surrenders: the battle is won; the player confirms the stats and is back in the garage
            battle.Opponent.Surrender();
            Assert.True(Frames.RunUntil(() => GameObject.Find("ConfirmButton") != null, 20), "no stats screen\n" + MultiplayerBattle.Errors());
            EngineHost.RunFrames(1);
            UIStandIn.Click(GameObject.Find("ConfirmButton"));
            Assert.True(Frames.RunUntil(() => EngineHost.CurrentScene == GameScenes.Garage, 5), "still in " + EngineHost.CurrentScene);
            GarageRoot.WaitUntilOpen();
            LevelUpScreenPresenter presenter = GarageRoot.Get<LevelUpScreenPresenter>();
            Assert.True(Frames.RunUntil(() => presenter.IsPopupDone(), 20), "the level-up was never asked for");
            GarageRoot.Press(GarageKey);

            Assert.True(presenter.IsActive());
            LevelUpMothershipWidget widget = Tests.Social.GarageScene.Find<LevelUpMothershipWidget>();
            Assert.Equal("1", widget.levelLabel.text);
            Assert.True(widget.cpuPage.activeSelf);
            Assert.True(Frames.RunUntil(() => widget.cpuLabel.text == "550", 5), "the CPU counter stopped at " + widget.cpuLabel.text);
        }
    }

    [Fact]
    public void ASecondLevelUpInTheSameGarageTicksItsCpuBeforeClosing()
    {
        // the player's experience has reached level 1 (1000 points), not yet told: the garage's start asks for it
        string code = "PROMO" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
        Environment.SetEnvironmentVariable("STANDIN_PROMO_CODES", code + "=100:RP");
        string user = "levelup-" + Guid.NewGuid().ToString("N");
        PlayerAccount account = GameServicesServer.State.AccountOf(user);
        account.Experience = 1000;
        GarageLogIn.LogIn(user);
        LevelUpScreenPresenter presenter = GarageRoot.Get<LevelUpScreenPresenter>();
        LevelUpMothershipWidget widget = Tests.Social.GarageScene.Find<LevelUpMothershipWidget>();
        Assert.True(Frames.RunUntil(() => presenter.IsPopupDone(), 20), "the level-up was never asked for");
        GarageRoot.Press(GarageKey);
        Assert.True(Frames.RunUntil(() => widget.cpuLabel.text == "550", 5), "the CPU counter stopped at " + widget.cpuLabel.text);
        // once it has counted up, a key closes the screen
        PressAnyKey();
        Assert.True(Frames.RunUntil(() => !presenter.IsActive(), 5), "the first level-up never closed");

        // the experience has meanwhile reached level 2 (2000 points); the player redeems a code, after which the
        // garage asks for a level-up again, and at the next change of screen the level-up screen opens on level 2
        account.Experience = 2000;
        UIStandIn.Click(GameObject.Find("EnterCodeButton"));
        EngineHost.RunFrames(1);
        UIStandIn.Type(Tests.Social.GarageScene.Find<EnterCodeScreen>().codeInput, code);
        UIStandIn.Click(GameObject.Find("EnterCodeScreen/Confirm"));
        Assert.True(Frames.RunUntil(() => { lock (account) return account.Level == 2; }, 20), "the second level-up was never asked for");
        Assert.True(Frames.RunUntil(() => presenter.IsPopupDone(), 20), "the second level-up never arrived");
        GarageRoot.Press(GarageKey);
        Assert.True(Frames.RunUntil(() => presenter.IsActive(), 5), "the second level-up never opened");
        Assert.Equal("2", widget.levelLabel.text);

        // a key pressed at once does not close it before its CPU counter has counted up to level 2's maximum
        PressAnyKey();
        Assert.True(Frames.RunUntil(() => widget.cpuLabel.text == "600", 5), "the CPU counter stopped at " + widget.cpuLabel.text);
        Assert.True(presenter.IsActive(), "the level-up screen closed before its CPU counter had counted up");
    }

    static void PressAnyKey()
    {
        EngineHost.SetKey(KeyCode.Space, true);
        EngineHost.RunFrames(1);
        EngineHost.SetKey(KeyCode.Space, false);
        EngineHost.RunFrames(1);
    }

    [Fact]
    public void WithNoLevelUpTheScreenStaysClosed()
    {
        // a new league badge the player has not seen: the level-up screen asks, but no level is reached
        string user = "levelup-" + Guid.NewGuid().ToString("N");
        PlayerAccount account = GameServicesServer.State.AccountOf(user);
        account.AwardedBadge = 1;
        account.BadgeSeen = false;
        GarageLogIn.LogIn(user);
        LevelUpScreenPresenter presenter = GarageRoot.Get<LevelUpScreenPresenter>();
        Assert.True(Frames.RunUntil(() => presenter.IsPopupDone(), 20), "the level-up was never asked for");
        GarageRoot.Press(GarageKey);

        Assert.False(presenter.IsActive());
    }
}
}
