using System;
using System.Text.RegularExpressions;
using Xunit;

// Two programs on the same stand-in servers (jobs 14, 21 and 22): each player logs in from the player's lines, opens
// the planet dialogue and presses its battle button; the lobby matches the two, both load the multiplayer battle and
// each sees the other's robot spawn there; one surrenders from the battle's pause menu and loses, the other wins;
// both confirm the battle stats screen and are back in the garage.
namespace Tests.Multiplayer
{
public class TwoProgramsTests : IDisposable
{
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

    [Fact]
    public void TwoProgramsAreMatchedIntoOneBattleAndASurrenderEndsItForBoth()
    {
        for (int i = 0; i < 2; i++)
        {
            // each player's saved robot: two chassis cubes
            PlayerAccount account = GameServicesServer.State.AccountOf(users[i]);
            lock (account.Slots) account.Slots[account.SelectedSlot].RobotData = Tests.Battle.PracticeBattle.Robot((GameScenes.Chassis, 1, 1, 1), (GameScenes.Chassis, 1, 2, 1));
            programs[i] = new HostProgram();
        }
        foreach (HostProgram program in programs)
        {
            program.Until("look LoginButton", "LoginButton: shown", 60);
            program.Say("type username " + users[Array.IndexOf(programs, program)]);
            program.Say("type password secret");
            program.Say("click LoginButton");
        }
        // in the garage (past the e-mail dialog a new account is asked), the planet key opens the planet dialogue,
        // whose battle button queues the player
        foreach (HostProgram program in programs)
        {
            program.Until("click LaterButton", "Mothership", 60);
            program.Until("press " + MultiplayerBattle.PlanetKey + "\nwait 0.5\nlook battleOnlineButton", "battleOnlineButton: shown", 30, 2);
            program.Say("click battleOnlineButton");
        }

        // matched into one battle: each program spawns the other's robot, under the other's player id there
        int[] others = new int[2];
        for (int i = 0; i < 2; i++)
        {
            Assert.True(programs[i].Printed("layout changed : PlayerId = ", 60), "no robot of the other player:\n" + programs[i].Output());
            others[i] = int.Parse(Regex.Match(programs[i].Output(), @"layout changed : PlayerId = (\d+)").Groups[1].Value);
            string robot = ResourceStrings.Lookup(-700154629) + "_" + others[i];
            programs[i].Until("look " + robot, robot + ": shown", 10);
        }
        Assert.NotEqual(others[0], others[1]);

        // the first player opens the pause menu and surrenders, once the game is on: its game is lost (the defeat's
        // results show), the other's won
        string lost = ResourceStrings.Lookup(-700161068) + "(Clone)", won = ResourceStrings.Lookup(-700161083) + "(Clone)";
        programs[0].Until("press " + ResourceStrings.Lookup(-700111107) + "\nwait 1\nclick surrender\nwait 2\nlook " + lost, lost + ": shown", 60, 5);
        programs[1].Until("look " + won, won + ": shown", 20);
        programs[0].Until("look " + won, won + ": not shown", 5);
        programs[1].Until("look " + lost, lost + ": not shown", 5);

        // each confirms the battle stats screen and is back in the garage
        foreach (HostProgram program in programs)
        {
            program.Until("look BattleStatsView", "BattleStatsView: shown", 30);
            program.Until("click ConfirmButton\nwait 2\nlook " + GameScenes.Garage, GameScenes.Garage + ": shown", 60, 5);
        }
    }
}
}
