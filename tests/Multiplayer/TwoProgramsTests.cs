using System;
using System.Text.RegularExpressions;
using Xunit;

// Two programs on the same stand-in servers: each player logs in from the player's lines,
// opens the planet dialogue and presses its battle button; the lobby matches the two, both load the multiplayer
// battle and each sees the other's robot spawn there. One surrenders from the battle's pause menu and loses, the
// other wins; both confirm the battle stats screen and are back in the garage, and play a second battle, which one
// leaves from its pause menu's quit, confirmed, back to the garage. Or each builds its robot from a mech leg it buys in
// the depot, and one walks its robot into the other team's base and stays there for the capture: its team wins by the
// base destroyed, the other loses. A player who leaves the queue with the pause key stays in the garage, and the other
// is not matched alone.
namespace Tests.Multiplayer
{
public class TwoProgramsTests : IDisposable
{
    // the keys bound to the vertical (forward) and horizontal (right) axes
    static readonly string Forward = ResourceStrings.Lookup(-700097312), Right = ResourceStrings.Lookup(-700097293);
    static readonly string Lost = ResourceStrings.Lookup(-700161068) + "(Clone)", Won = ResourceStrings.Lookup(-700161083) + "(Clone)";

    readonly string[] users = { "one-" + Guid.NewGuid().ToString("N"), "two-" + Guid.NewGuid().ToString("N") };
    readonly HostProgram[] programs = new HostProgram[2];

    public TwoProgramsTests()
    {
        // a match of two players
        Environment.SetEnvironmentVariable("STANDIN_MATCH_PLAYERS", "2");
        PlayerEvriVexServer.Start();
        AuthServer.Start();
        GameServicesServer.Start();
        BattleServer.Start();
    }

    public void Dispose()
    {
        foreach (HostProgram program in programs) program?.Dispose();
        Environment.SetEnvironmentVariable("STANDIN_MATCH_PLAYERS", null);
    }

    /// <summary>
    /// Each player's saved robot, then the two programs: each logs in and queues from the garage's battle button,
    /// and is matched into one battle where it spawns the other's robot.
    /// </summary>
    void Matched(byte[] saved)
    {
        LoggedIn(saved);
        foreach (HostProgram program in programs) Queue(program);
        Spawned();
    }

    // each player's saved robot (a new account's, when none is given), then the two programs, each logged in to the
    // garage (past the e-mail dialog a new account is asked)
    void LoggedIn(byte[] saved)
    {
        for (int i = 0; i < 2; i++)
        {
            PlayerAccount account = GameServicesServer.State.AccountOf(users[i]);
            if (saved != null) lock (account.Slots) account.Slots[account.SelectedSlot].RobotData = saved;
            programs[i] = new HostProgram();
        }
        foreach (HostProgram program in programs)
        {
            program.Until("look LoginButton", "LoginButton: shown", 60);
            program.Say("type username " + users[Array.IndexOf(programs, program)]);
            program.Say("type password secret");
            program.Say("click LoginButton");
        }
        foreach (HostProgram program in programs) program.Until("click LaterButton", "Mothership", 60);
    }

    // in the garage, from a new account's robot of one chassis cube: the player buys a mech leg in the depot (its
    // chassis category); in build mode picks it in the cube selector, places it on the chassis's top (the centre key
    // brings the robot under the crosshair), nudges the robot a cell up, which brings the chassis under the crosshair,
    // and deletes it; the planet key leaves build mode, which saves the robot, the leg alone, and opens the planet
    // dialogue
    void BuildOnALeg(int player)
    {
        HostProgram program = programs[player];
        program.Until("press -700118695\nwait 1\nclick Chassis\nwait 1\nlook mechleg/RP", "mechleg/RP: shown", 30, 3);
        program.Say("click mechleg/RP\nwait 0.5\nclick UIProcessCartButton");
        program.Until("wait 1\nlook mechleg/owned", "mechleg/owned: shown 1", 20);
        program.Say("press -700118362\nwait 0.5\npress -700118394\nwait 0.5\npress -700118679");
        program.Until("wait 0.5\nlook mechleg/buttonRoot", "mechleg/buttonRoot: shown", 10);
        program.Say("click mechleg/buttonRoot\nwait 0.5\npress -700111318\nwait 0.5\nmouse 0\nwait 0.5\npress -700110959\nwait 0.5\nmouse 1\nwait 0.5\npress " + MultiplayerBattle.PlanetKey);
        PlayerAccount account = GameServicesServer.State.AccountOf(users[player]);
        Func<bool> saved = () => { lock (account.Slots) { CubeCollection cubes = new MachineModel(account.Slots[account.SelectedSlot].RobotData).GetCubes(); return cubes.GetCubeCount() == 1 && cubes[0].SessionId == GameScenes.MechLeg; } };
        Assert.True(System.Threading.SpinWait.SpinUntil(saved, 20000), "the robot of one leg was not saved:\n" + program.Output());
    }

    // in the garage, the planet key opens the planet dialogue, whose battle button queues the player
    static void Queue(HostProgram program)
    {
        program.Until("press " + MultiplayerBattle.PlanetKey + "\nwait 0.5\nlook battleOnlineButton", "battleOnlineButton: shown", 30, 2);
        program.Say("click battleOnlineButton");
    }

    // matched into one battle: each program spawns the other's robot, under the other's player id there
    void Spawned()
    {
        int[] others = new int[2];
        for (int i = 0; i < 2; i++)
        {
            Assert.True(programs[i].Printed("layout changed : PlayerId = ", 60), "no robot of the other player:\n" + programs[i].Output());
            others[i] = int.Parse(Regex.Match(programs[i].Output(), @"layout changed : PlayerId = (\d+)").Groups[1].Value);
            string robot = ResourceStrings.Lookup(-700154629) + "_" + others[i];
            programs[i].Until("look " + robot, robot + ": shown", 10);
        }
        Assert.NotEqual(others[0], others[1]);
    }

    [Fact]
    public void TwoProgramsAreMatchedIntoOneBattleAndASurrenderEndsItForBoth()
    {
        // each player's robot: two chassis cubes
        Matched(Tests.Battle.PracticeBattle.Robot((GameScenes.Chassis, 1, 1, 1), (GameScenes.Chassis, 1, 2, 1)));

        // the first player opens the pause menu and surrenders, once the game is on: its game is lost (the defeat's
        // results show), the other's won
        programs[0].Until("press " + ResourceStrings.Lookup(-700111107) + "\nwait 1\nclick surrender\nwait 2\nlook " + Lost, Lost + ": shown", 60, 5);
        programs[1].Until("look " + Won, Won + ": shown", 20);
        programs[0].Until("look " + Won, Won + ": not shown", 5);
        programs[1].Until("look " + Lost, Lost + ": not shown", 5);

        // each confirms the battle stats screen and is back in the garage
        foreach (HostProgram program in programs)
        {
            program.Until("look BattleStatsView", "BattleStatsView: shown", 30);
            program.Until("click ConfirmButton\nwait 2\nlook " + GameScenes.Garage, GameScenes.Garage + ": shown", 60, 5);
        }
    }

    [Fact]
    public void ARobotWalkedIntoTheOtherTeamsBaseCapturesItAndWinsForItsTeam()
    {
        // each player's robot, built from the new account's: a mech leg bought and placed, the chassis deleted; the
        // leg stands it on the ground and walks it. Once it is saved, the planet dialogue's battle button queues the
        // player
        LoggedIn(null);
        for (int i = 0; i < 2; i++) BuildOnALeg(i);
        foreach (HostProgram program in programs)
        {
            program.Until("look battleOnlineButton", "battleOnlineButton: shown", 10);
            program.Say("click battleOnlineButton");
        }
        Spawned();

        // the player of the first team walks, once the game is on: the other team's base is on its right (+x), where
        // its robot faces once it has held the turn key 0.72 s (a quarter round) and the turn has settled; it walks
        // 5.7 s (about 45 m at 8 m/s) from its spawn point (10 or 20 m along x) into the base (at 60 m, 10 m round)
        // and stands there, the capture's 15 s
        int walker = Lobby.Team(users[0]) == 0 ? 0 : 1, other = 1 - walker;
        programs[walker].Say($"wait 3\nhold {Right}\nwait 0.72\nrelease {Right}\nwait 2\nhold {Forward}\nwait 5.7\nrelease {Forward}");

        // the base destroyed: the walker's game is won, the other's lost
        programs[walker].Until("look " + Won, Won + ": shown", 50, 2);
        programs[other].Until("look " + Lost, Lost + ": shown", 10);
        programs[walker].Until("look " + Lost, Lost + ": not shown", 5);
        programs[other].Until("look " + Won, Won + ": not shown", 5);
    }

    [Fact]
    public void AQueuedPlayerLeavesTheQueueAndTheOtherIsNotMatchedAlone()
    {
        LoggedIn(Tests.Battle.PracticeBattle.Robot((GameScenes.Chassis, 1, 1, 1), (GameScenes.Chassis, 1, 2, 1)));

        // the first player queues, then leaves the queue with the pause key: it stays in the garage
        Queue(programs[0]);
        Assert.True(programs[0].Printed("Requesting to queue for a game", 30), "never queued:\n" + programs[0].Output());
        programs[0].Say("press " + ResourceStrings.Lookup(-700111107));
        Assert.True(programs[0].Printed("Sending Dequeue For All Games", 10), "never left the queue:\n" + programs[0].Output());

        // the second queues alone: no battle loads for either
        Queue(programs[1]);
        Assert.True(programs[1].Printed("Requesting to queue for a game", 30), "never queued:\n" + programs[1].Output());
        Assert.False(programs[1].Printed("Connecting to ", 15), "matched alone:\n" + programs[1].Output());
        Assert.False(programs[0].Printed("Connecting to ", 0), "matched after leaving the queue:\n" + programs[0].Output());
        programs[0].Until("look " + GameScenes.Garage, GameScenes.Garage + ": shown", 5);

        // the first queues again: both are matched into one battle
        Queue(programs[0]);
        Spawned();
    }

    [Fact]
    public void TwoProgramsPlayASecondBattleAfterTheFirstsStatsAndOneLeavesItFromThePauseMenu()
    {
        string pause = ResourceStrings.Lookup(-700111107);
        Matched(Tests.Battle.PracticeBattle.Robot((GameScenes.Chassis, 1, 1, 1), (GameScenes.Chassis, 1, 2, 1)));

        // the first battle ends by the first player's surrender; each confirms the battle stats screen, back in the
        // garage
        programs[0].Until("press " + pause + "\nwait 1\nclick surrender\nwait 2\nlook " + Lost, Lost + ": shown", 60, 5);
        foreach (HostProgram program in programs)
        {
            program.Until("look BattleStatsView", "BattleStatsView: shown", 30);
            program.Until("click ConfirmButton\nwait 2\nlook " + GameScenes.Garage, GameScenes.Garage + ": shown", 60, 5);
        }

        // both queue again and are matched into a second battle, where each spawns the other's robot
        foreach (HostProgram program in programs)
        {
            program.Mark();
            Queue(program);
        }
        Spawned();

        // the second player leaves it from the pause menu: its quit, confirmed, goes back to the garage
        programs[1].Until("press " + pause + "\nwait 1\nlook quit", "quit: shown", 30, 3);
        programs[1].Say("click quit\nwait 0.5\nclick quitConfirm");
        programs[1].Until("wait 1\nlook " + GameScenes.Garage, GameScenes.Garage + ": shown", 60, 2);
    }
}
}
