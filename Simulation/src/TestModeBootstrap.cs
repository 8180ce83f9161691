/// <summary>
/// Starts a test-mode battle from the garage's test mode screen: saves and registers the robot as
/// the practice battle's command does, then switches the world to the level the match setup names,
/// in the game mode it carries.
/// </summary>
internal sealed class TestModeBootstrap : SaveRobotCommand
{
    protected override void OnSaveCompleted()
    {
        TransitionService.SwitchToGameMode(payload.GetGameMode(), payload.GetMaxPlayers(), payload);
    }
}
