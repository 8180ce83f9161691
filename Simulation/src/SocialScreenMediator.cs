using System;

/// <summary>
/// Adapts the Social screen to the GUI manager; it is full screen, non-modal and does not switch
/// shortcuts.
/// </summary>
sealed class SocialScreenMediator : IGuiScreen, Svelto.ES.Legacy.IComponent
{
    public Social SocialScreen;

    Action onShow = delegate { };

    public void AddShowListener(Action listener)
    {
        onShow += listener;
    }

    public void RemoveShowListener(Action listener)
    {
        onShow -= listener;
    }

    public GuiScreens GetScreenType()
    {
        return GuiScreens.Social;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.FullScreenInterface;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyGUINoSwitching;
    }

    public bool IsBackgroundEnabled()
    {
        return true;
    }

    public bool IsModal()
    {
        return false;
    }

    public void EnableBackground(bool enable)
    {
    }

    /// <summary>
    /// Showing the screen happens here, and listeners fire after Show. The result is always the
    /// default.
    /// </summary>
    public ScreenResult GetNavigationConfig()
    {
        SocialScreen.Show();
        onShow();

        return default(ScreenResult);
    }

    public bool Hide()
    {
        SocialScreen.Hide();
        return true;
    }

    /// <summary>
    /// Reports inactive until a Social screen has been assigned.
    /// </summary>
    public bool IsActive()
    {
        if (SocialScreen == null)
            return false;

        return SocialScreen.IsActive();
    }
}
