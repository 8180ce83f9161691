using System;
using Svelto.ES.Legacy;

/// <summary>
/// The top bar: the style the shown screen asks for, listeners told when the bar opens or closes,
/// and the game settings the screens consult. As a screen of its own it is open only while shown
/// through the screen manager.
/// </summary>
internal sealed class GameStateProvider : IGuiScreen, IComponent
{
    public GameStateProvider gameSettings
    {
        get { return this; }
    }

    public bool BuildModeEnabled()
    {
        return _buildModeEnabled;
    }

    public void SetTopBarStyle(TopBarStyle style)
    {
        bool wasOpen = _style != TopBarStyle.OffScreen;
        _style = style;
        bool isOpen = _style != TopBarStyle.OffScreen;

        if (isOpen && !wasOpen)
            _onOpen();
        else if (!isOpen && wasOpen)
            _onClose();
    }

    public void OnOpenTopBar(Action listener)
    {
        _onOpen += listener;
    }

    public void RemoveOnOpenTopBar(Action listener)
    {
        _onOpen -= listener;
    }

    public void OnCloseTopBar(Action listener)
    {
        _onClose += listener;
    }

    public void RemoveOnCloseTopBar(Action listener)
    {
        _onClose -= listener;
    }

    public GuiScreens GetScreenType()
    {
        return GuiScreens.TopBar;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.Default;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.AllShortCuts;
    }

    public bool IsBackgroundEnabled()
    {
        return false;
    }

    public bool IsModal()
    {
        return false;
    }

    public ScreenResult GetNavigationConfig()
    {
        _shown = true;
        return ScreenResult.OpenScreen;
    }

    public bool Hide()
    {
        _shown = false;
        return true;
    }

    public void EnableBackground(bool enable)
    {
    }

    public bool IsActive()
    {
        return _shown;
    }

    Action _onOpen = delegate { };
    Action _onClose = delegate { };
    TopBarStyle _style = TopBarStyle.OffScreen;
    readonly bool _buildModeEnabled = true;
    bool _shown;
}
