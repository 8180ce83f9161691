using Svelto.ES.Legacy;

/// <summary>
/// The social overlay as a GUI screen. No view of it is in the scene, so it never opens and is never
/// active; it holds the screen id DailyPlayBonus, which no other screen claims.
/// </summary>
internal sealed class SocialOverlayScreen : IGuiScreen, IComponent
{
    public GuiScreens GetScreenType()
    {
        return GuiScreens.DailyPlayBonus;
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
