/*
 * Reports game mode availability, which is always Enabled whatever the state.
 */
using Svelto.IoC;

sealed class GameModeGate
{
    [Inject]
    public RobotStateBuilder Profile { private get; set; }

    public GameModeAvailabilityState GetAvailability()
    {
        return GameModeAvailabilityState.Enabled;
    }
}
