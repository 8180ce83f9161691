/*
 * Switches the object's IDisableOffScreen behaviours off while it is out of the main camera's view
 * and far from it, with the script distances.
 */
namespace Simulation
{
    public sealed class ToggleScriptsOnVisibility : ToggleOptimizationsOnVisibility
    {
        public void InitialiseScriptsOnVisibilitySettings(ScriptsOnVisibilitySettings settings)
        {
            Initialise(settings.findViewportTolerance, settings.loseViewportTolerance, settings.cameraLowerInactivityDistance,
                settings.cameraUpperInactivityDistance, settings.maxCameraActivityDistance);
        }
    }
}
