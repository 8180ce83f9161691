using Svelto.IoC;
using Svelto.ES.Legacy;
using System;
using UnityEngine;

/// <summary>
/// Cube selector screen whose build button opens build mode, asking for confirmation unless build
/// mode is the default or the player turned the prompt off.
/// </summary>
sealed class BuildModeScreen2 : IGuiScreen, IComponent
{
    public CubeSelector cubeSelector;

    [Inject] public GuiScreenManager GuiNavigator { private get; set; }
    [Inject] public GameStateProvider GameConfig { private get; set; }
    [Inject] public EditingToolState ModeStateProperty { private get; set; }

    /// <summary>
    /// PlayerPrefs key; a stored 1 means the confirmation popup is skipped from then on.
    /// </summary>
    readonly string BUILD_CONFIRMATION_PREFS_KEY;
    Action OnShow;

    public BuildModeScreen2()
    {
        BUILD_CONFIRMATION_PREFS_KEY = "BuildModeConfirmation";

        // Starts as an empty delegate so OnShow can be invoked without a null check.
        OnShow = Noop;
    }

    public void AddShowListener(Action value)
    {
        OnShow += value;
    }

    public void RemoveShowListener(Action value)
    {
        OnShow -= value;
    }

    static void Noop()
    {
    }

    public GuiScreens GetScreenType()
    {
        return GuiScreens.CubeSelector;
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
    /// Showing the screen happens here: the selector is shown and show listeners run each time
    /// navigation config is requested.
    /// </summary>
    public ScreenResult GetNavigationConfig()
    {
        cubeSelector.Show();
        OnShow();

        return default(ScreenResult);
    }

    public bool Hide()
    {
        cubeSelector.Hide();
        return true;
    }

    public bool IsActive()
    {
        if (cubeSelector == null)
            return false;

        return cubeSelector.IsActive();
    }

    public void OnBuildButtonPressed()
    {
        if (GameConfig.gameSettings.BuildModeEnabled())
        {
            // A missing pref reads as 0, so the popup shows until the player opts out.
            if (GuiNavigator.IsBuildModeDefault() || PlayerPrefs.GetInt(BUILD_CONFIRMATION_PREFS_KEY, 0) == 1)
            {
                GuiNavigator.SetScreenState(GuiScreens.BuildMode, GuiInputType.Show);
                // Leaving any editing tool selected is avoided when entering build mode.
                if (ModeStateProperty.GetCurrentTool() != EditingToolState.EditingTool.CubeManipulator)
                {
                    ModeStateProperty.SwitchTool(EditingToolState.EditingTool.CubeManipulator);
                }
            }
            else
            {
                cubeSelector.ShowBuildConfirmPopUp();
            }
        }
    }

    public void OnConfirmPopupResult(ButtonType type, bool doNotShowThisAgain)
    {
        switch (type)
        {
            case ButtonType.Confirm:
                GuiNavigator.SetScreenState(GuiScreens.BuildMode, GuiInputType.Show);
                if (ModeStateProperty.GetCurrentTool() != EditingToolState.EditingTool.CubeManipulator)
                {
                    ModeStateProperty.SwitchTool(EditingToolState.EditingTool.CubeManipulator);
                }
                break;

            case ButtonType.Cancel:
                // Cancel shows this screen again rather than closing it.
                GuiNavigator.SetScreenState(GetScreenType(), GuiInputType.Show);
                break;
        }

        // The opt-out is stored even on Cancel, so later presses go straight to build mode.
        if (doNotShowThisAgain)
        {
            PlayerPrefs.SetInt(BUILD_CONFIRMATION_PREFS_KEY, 1);
            // Save writes the pref straight away rather than waiting for the application to quit.
            PlayerPrefs.Save();
        }
    }
}
