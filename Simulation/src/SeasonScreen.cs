using Svelto.ES.Legacy;

/// <summary>
/// The season screen as a GUI screen. No view of it is in the scene, so it never opens and is never
/// active; it holds the screen id WelcomeScreen, which no other screen claims.
/// </summary>
internal sealed class SeasonScreen : IGuiScreen, IComponent
{
    public GuiScreens GetScreenType()
    {
        return GuiScreens.WelcomeScreen;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.OffScreen;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyEsc;
    }

    public bool IsBackgroundEnabled()
    {
        return true;
    }

    public bool IsModal()
    {
        return false;
    }

    public ScreenResult GetNavigationConfig()
    {
        return ScreenResult.NotShown;
    }

    public bool Hide()
    {
        return true;
    }

    public void EnableBackground(bool enable)
    {
    }

    public bool IsActive()
    {
        return false;
    }
}
