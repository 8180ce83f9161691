/*
 * Modal build-mode GUI screen with fixed settings: a default top bar, GUI-only shortcuts and no
 * background. Showing, hiding, the background and the active state are all forwarded to the
 * injected MothershipToggle.
 */
using UnityEngine;
using Svelto.ES.Legacy;

internal sealed class BuildModeScreen : IGuiScreen, IComponent
{
    MothershipToggle mothershipToggle;
    [Svelto.IoC.Inject] internal MothershipToggle ScreenController { private get { return mothershipToggle; } set { mothershipToggle = value; } }

    [System.Runtime.CompilerServices.SpecialName]
    public GuiScreens GetScreenType()
    {
        return GuiScreens.BuildMode;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.Default;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyGUINoSwitching;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsBackgroundEnabled()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsModal()
    {
        return true;
    }

    /// <summary>
    /// The enable flag is passed straight to the mothership toggle.
    /// </summary>
    public void EnableBackground(bool enable)
    {
        ScreenController.SetMothershipActive(enable);
    }

    /// <summary>
    /// Getting the navigation config activates the controller as a side effect, and its result is
    /// returned as the config.
    /// </summary>
    public ScreenResult GetNavigationConfig()
    {
        ScreenResult result = ScreenController.Activate();
        return result;
    }

    /// <summary>
    /// Returns whatever the controller reports from Deactivate.
    /// </summary>
    public bool Hide()
    {
        bool hidden = ScreenController.Deactivate();
        return hidden;
    }

    public bool IsActive()
    {
        // Before the controller is injected, the screen reports itself as inactive.
        if (ScreenController == null)
        {
            return false;
        }

        return ScreenController.IsActive();
    }
}
