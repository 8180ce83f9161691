/// <summary>
/// Always reports Enabled; the injected container is never read here.
/// </summary>
internal sealed class GameModeAvailability
{
    [Svelto.IoC.Inject] public RobotStateBuilder Container { private get; set; }

    public GameModeAvailabilityState GetAvailability()
    {
        return GameModeAvailabilityState.Enabled;
    }
}
