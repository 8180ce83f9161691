/*
 * All show, hide and toggle requests for the registered screens go through SetScreenState, which
 * ShowScreen and CloseScreen carry out. Opening a screen hides the others and updates the default
 * and last screen, top bar style, shortcut mode, blur and cursor mode. Closing resets those and,
 * when a top bar controller exists, reopens the default screen. HandleShortCut maps key presses to
 * requests according to the current shortcut mode. Listeners hear when a request changes state or
 * when a screen refuses to open.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// UI manager that encapsulates all calls to activate/deactivate GUIScreens and transition between them.
/// </summary>
internal sealed class GuiScreenManager
{
    /// <summary>
    /// The starting default screen follows the world type: BuildMode for Geometry, Garage for
    /// anything else. The current and last screen start equal to it.
    /// </summary>
    public GuiScreenManager()
    {
        InputSnapshot worldType = WorldSwitcher.GetWorldType();
        if (worldType == InputSnapshot.Geometry)
        {
            this.currentScreen = (this.defaultScreen = GuiScreens.BuildMode);
        }
        else
        {
            this.currentScreen = (this.defaultScreen = GuiScreens.Garage);
        }
        this.lastScreen = this.currentScreen;
    }

    bool suppressTopBar;

    /// <summary>
    /// Showing one of these root screens makes it the new default.
    /// </summary>
    readonly GuiScreens[] rootScreens = new GuiScreens[] { GuiScreens.None, GuiScreens.BuildMode, GuiScreens.Garage };

    Dictionary<GuiScreens, IGuiScreen> screens = new Dictionary<GuiScreens, IGuiScreen>();

    ShortCutMode shortCutMode;

    bool inputLocked;

    GuiScreens currentScreen;

    GuiScreens lastScreen;

    GuiScreens defaultScreen = GuiScreens.Garage;

    /// <summary>
    /// Both delegates start with an empty handler so they can be invoked without a null check.
    /// </summary>
    Action onClose = delegate { };

    Action<GuiScreens> onBlocked = delegate (GuiScreens id) { };

    [Inject]
    public BlurEffectToggle CursorService { private get; set; }

    [Inject]
    public GameStateProvider TopBarController { private get; set; }

    [Inject]
    public ICursorMode CursorMode { private get; set; }

    [Inject]
    public EditingToolState ModeService { private get; set; }

    /// <summary>
    /// Synchronized locks on this instance while the subscription changes.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddCloseListener(Action listener)
    {
        onClose += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveCloseListener(Action listener)
    {
        onClose -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddBlockedListener(System.Action<GuiScreens> listener)
    {
        onBlocked += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveBlockedListener(System.Action<GuiScreens> listener)
    {
        onBlocked -= listener;
    }

    /// <summary>
    /// Acts only when no registered screen is active.
    /// </summary>
    public void ShowDefaultScreen()
    {
        if (this.GetActiveScreen() == GuiScreens.None)
        {
            this.SetScreenState(this.defaultScreen, GuiInputType.Show);
        }
    }

    /// <summary>
    /// Dictionary.Add throws when two screens report the same type, so each type can be registered
    /// only once.
    /// </summary>
    public void RegisterScreens(IGuiScreen[] newScreens)
    {
        foreach (IGuiScreen current in newScreens)
        {
            this.screens.Add(current.GetScreenType(), current);
        }
    }

    public void SetShortCutMode(ShortCutMode mode)
    {
        this.shortCutMode = mode;
    }

    public ShortCutMode GetShortCutMode()
    {
        return this.shortCutMode;
    }

    /// <summary>
    /// Input passes when the cursor is locked or the top bar is the active screen.
    /// </summary>
    public bool IsInputAllowed()
    {
        return this.CursorMode.currentMode == Mode.Lock || this.GetActiveScreen() == GuiScreens.TopBar;
    }

    /// <summary>
    /// A request is dropped when it targets BuildMode with build mode disabled, or while input is
    /// locked. Hide on the active screen becomes a hide of None, which closes every screen; hide on
    /// any other screen closes every active screen except that one. onClose fires whenever
    /// ShowScreen or CloseScreen reports true, so a successful show fires it too.
    /// </summary>
    public void SetScreenState(GuiScreens screen, GuiInputType inputType)
    {
        if (screen == GuiScreens.BuildMode && !this.TopBarController.gameSettings.BuildModeEnabled())
        {
            return;
        }
        if (this.inputLocked)
        {
            return;
        }
        bool flag = false;
        switch (inputType)
        {
            case GuiInputType.Show:
                {
                    flag = this.ShowScreen(screen);

                    break;
                }
            case GuiInputType.Hide:
                {
                    if (this.GetActiveScreen() == screen)
                    {
                        screen = GuiScreens.None;
                    }
                    flag = this.CloseScreen(screen);

                    break;
                }
            case GuiInputType.Toggle:
                {
                    // Toggle closes everything when the screen is None or already active. The
                    // indexer throws for a screen type that was never registered.
                    if (screen == GuiScreens.None || this.screens[screen].IsActive())
                    {
                        flag = this.CloseScreen(GuiScreens.None);
                    }
                    else
                    {
                        flag = this.ShowScreen(screen);
                    }

                    break;
                }
        }
        if (flag)
        {
            this.onClose();
        }
    }

    /// <summary>
    /// When the mode is not OnlyEsc, a root screen opens if inactive and closes through
    /// CloseCurrentScreen if active, and None hides everything. Other keys toggle by mode: always
    /// under AllShortCuts, all but BattleCountdown under OnlyGUINoSwitching, and under OnlyEsc only
    /// when the pause menu is the target or active. AnyKeyClear hides everything whatever the key.
    /// Example: in OnlyEsc mode with the pause menu active and no paint tool, Esc sends None as a
    /// toggle and closes all screens.
    /// </summary>
    public void HandleShortCut(GuiScreens screen)
    {
        if (screen == GuiScreens.BuildMode && !this.TopBarController.gameSettings.BuildModeEnabled())
        {
            return;
        }

        // Esc while the paint tool is active toggles the paint colour selector instead of
        // clearing the screens.
        if (screen == GuiScreens.None && this.ModeService.GetCurrentTool() == EditingToolState.EditingTool.PaintApplicator)
        {
            screen = GuiScreens.PaintColorSelector;
        }

        if (this.IsRootScreen(screen) && this.shortCutMode != ShortCutMode.OnlyEsc)
        {
            if (screen == GuiScreens.None)
            {
                this.SetScreenState(GuiScreens.None, GuiInputType.Hide);
            }
            else
            {
                if (this.GetActiveScreen() != screen)
                {
                    this.SetScreenState(screen, GuiInputType.Show);
                }
                else
                {
                    this.CloseCurrentScreen();
                }
            }
        }
        else
        {
            GuiInputType inputType = GuiInputType.Toggle;
            if (this.shortCutMode == ShortCutMode.AllShortCuts)
            {
                this.SetScreenState(screen, inputType);
            }
            else
            {
                if (this.shortCutMode == ShortCutMode.OnlyGUINoSwitching)
                {
                    if (screen != GuiScreens.BattleCountdown)
                    {
                        this.SetScreenState(screen, inputType);
                    }
                }
                else
                {
                    if (this.shortCutMode == ShortCutMode.OnlyEsc)
                    {
                        if (screen == GuiScreens.PauseMenu || this.GetActiveScreen() == GuiScreens.PauseMenu)
                        {
                            this.SetScreenState(screen, inputType);
                        }
                    }
                    else
                    {
                        if (this.shortCutMode == ShortCutMode.AnyKeyClear)
                        {
                            this.SetScreenState(GuiScreens.None, GuiInputType.Hide);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// From a root screen this goes through CloseToDefault; from any other screen it hides
    /// everything.
    /// </summary>
    public void CloseCurrentScreen()
    {
        if (this.IsRootScreen(this.GetActiveScreen()))
        {
            this.CloseToDefault();
        }
        else
        {
            this.SetScreenState(GuiScreens.None, GuiInputType.Hide);
        }
    }

    public void CloseToDefault()
    {
        if (!this.IsRootScreen(this.GetCurrentScreen()))
        {
            this.SetScreenState(this.defaultScreen, GuiInputType.Show);
        }
        else
        {
            this.SetScreenState(GuiScreens.PauseMenu, GuiInputType.Show);
        }
    }

    /// <summary>
    /// Returns the first active screen in dictionary enumeration order, or None when no screen is
    /// active; when several are active, that order decides which one is returned.
    /// </summary>
    public GuiScreens GetActiveScreen()
    {
        foreach (var current in this.screens)
        {
            if (current.Value.IsActive())
            {
                return current.Key;
            }
        }
        return GuiScreens.None;
    }

    /// <summary>
    /// Holds the default screen as of the last successful show, not necessarily the screen on
    /// display.
    /// </summary>
    public GuiScreens GetCurrentScreen()
    {
        return this.currentScreen;
    }

    public string GetLastScreenName()
    {
        return this.lastScreen.ToString();
    }

    public bool IsBuildModeDefault()
    {
        return this.defaultScreen == GuiScreens.BuildMode;
    }

    /// <summary>
    /// None also counts as a garage default.
    /// </summary>
    public bool IsGarageDefault()
    {
        return this.defaultScreen == GuiScreens.Garage || this.defaultScreen == GuiScreens.None;
    }

    /// <summary>
    /// Every default other than Garage, None included, maps to Geometry.
    /// </summary>
    public InputSnapshot GetDefaultScreenMode()
    {
        if (this.defaultScreen != GuiScreens.Garage)
        {
            return InputSnapshot.Geometry;
        }

        return InputSnapshot.Free;
    }

    /// <summary>
    /// Acts only on a change: Free pushes the free cursor mode, and any other mode pops it.
    /// </summary>
    private void SetCursorMode(Mode mode)
    {
        if (mode == this.CursorMode.currentMode)
        {
            return;
        }
        if (mode == Mode.Free)
        {
            this.CursorMode.PushFreeMode();
        }
        else
        {
            this.CursorMode.PopFreeMode();
        }
    }

    /// <summary>
    /// Hides every active screen other than the given one and stops at the first Hide that returns
    /// false, leaving screens hidden so far hidden and returning false. Otherwise it returns true
    /// only when something was hidden and the given screen was not itself active. E.g. closing None
    /// with Garage open hides Garage and returns true.
    /// </summary>
    private bool HideOtherScreens(GuiScreens screen)
    {
        bool result = false;
        bool flag = false;
        foreach (var current in this.screens)
        {
            if (current.Value.IsActive())
            {
                if (!(current.Key == screen))
                {
                    if (!current.Value.Hide())
                    {
                        return false;
                    }
                    result = true;
                }
                else
                {
                    flag = true;
                }
            }
        }
        return !flag && result;
    }

    /// <summary>
    /// Ignores each Hide result, unlike HideOtherScreens.
    /// </summary>
    private void HideAllScreens()
    {
        foreach (var current in this.screens)
        {
            if (current.Value.IsActive())
            {
                current.Value.Hide();
            }
        }
    }

    /// <summary>
    /// While locked, SetScreenState ignores every request.
    /// </summary>
    public void SetInputLocked(bool locked)
    {
        this.inputLocked = locked;
    }

    /// <summary>
    /// Returns false without changes if the screen is already active. Every screen but Chat first
    /// hides all others and sets the default screen's background. Only a navigation result of
    /// OpenScreen commits the new state. Any other result notifies onBlocked, and
    /// HideAndScreensCloseAllScreens also closes everything through a nested SetScreenState.
    /// </summary>
    private bool ShowScreen(GuiScreens screen)
    {
        if (this.screens[screen].IsActive())
        {
            return false;
        }
        if (screen != GuiScreens.Chat)
        {
            this.HideAllScreens();
            if (this.screens[screen].IsModal())
            {
                // Modal screens turn off the default screen's background when the default is
                // registered.
                if (this.screens.ContainsKey(this.defaultScreen))
                {
                    this.screens[this.defaultScreen].EnableBackground(false);
                }
            }
            else
            {
                if (this.screens.ContainsKey(this.defaultScreen))
                {
                    this.screens[this.defaultScreen].EnableBackground(true);
                }
            }
        }
        ScreenResult result;

        if ((result = this.screens[screen].GetNavigationConfig()) == ScreenResult.OpenScreen)
        {
            if (this.IsRootScreen(screen))
            {
                this.defaultScreen = screen;
            }
            this.lastScreen = screen;
            // currentScreen follows the default, so after a non-root screen opens it still names
            // the root screen underneath.
            this.currentScreen = this.defaultScreen;
            if (this.TopBarController != null)
            {
                this.TopBarController.SetTopBarStyle(this.screens[screen].GetTopBarStyle());
            }
            this.SetShortCutMode(this.screens[screen].GetShortCutMode());
            this.CursorService.SetBlurEnabled(this.screens[screen].IsBackgroundEnabled());


            Mode cursorMode;
            // Only BuildMode locks the cursor; every other opened screen frees it.
            if (screen == GuiScreens.BuildMode)
            {
                cursorMode = Mode.Lock;
            }
            else
            {
                cursorMode = Mode.Free;
            }
            this.SetCursorMode(cursorMode);


            Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIMenuOpen));
            return true;
        }

        this.onBlocked(screen);
        if (result == ScreenResult.HideAndScreensCloseAllScreens)
        {
            this.SetScreenState(GuiScreens.None, GuiInputType.Hide);
        }

        return false;
    }

    /// <summary>
    /// Returns false with nothing else changed when HideOtherScreens fails or hides nothing.
    /// Otherwise it resets the top bar, cursor, shortcut mode and blur to their closed state.
    /// </summary>
    public bool CloseScreen(GuiScreens screen)
    {
        if (!this.HideOtherScreens(screen))
        {
            return false;
        }
        if (this.TopBarController != null)
        {
            // suppressTopBar is one-shot: it skips one top bar reset and is then cleared.
            if (this.suppressTopBar)
            {
                this.suppressTopBar = false;
            }
            else
            {
                this.TopBarController.SetTopBarStyle(TopBarStyle.OffScreen);
            }
        }
        else
        {
            // Without a top bar controller, the cursor is locked here instead.
            this.SetCursorMode(Mode.Lock);
        }
        this.SetShortCutMode(ShortCutMode.AllShortCuts);
        this.CursorService.SetBlurEnabled(false);
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIMenuClosed));
        // With a top bar controller, closing anything but BuildMode reopens the default screen and
        // returns false, so the outer SetScreenState does not fire onClose. The nested show fires
        // onClose itself if the default screen opens.
        if (this.TopBarController != null && screen != GuiScreens.BuildMode)
        {
            this.SetScreenState(this.defaultScreen, GuiInputType.Show);
            return false;
        }
        return true;
    }

    public bool IsInBuildOrEmpty()
    {
        GuiScreens guiScreens = this.GetActiveScreen();
        return guiScreens == GuiScreens.BuildMode || guiScreens == GuiScreens.EnterPlanetDialogue || guiScreens == GuiScreens.None;
    }

    /// <summary>
    /// Consumed by the next CloseScreen that runs with a top bar controller.
    /// </summary>
    public void SetSuppressTopBar(bool suppress)
    {
        this.suppressTopBar = suppress;
    }

    public bool IsIdleScreen()
    {
        return this.GetActiveScreen() == GuiScreens.None || this.GetActiveScreen() == GuiScreens.BuildMode;
    }

    private bool IsRootScreen(GuiScreens screen)
    {
        GuiScreens[] array = this.rootScreens;
        for (int i = 0; i < array.Length; i++)
        {
            GuiScreens guiScreens = array[i];
            if (guiScreens == screen)
            {
                return true;
            }
        }
        return false;
    }
}
