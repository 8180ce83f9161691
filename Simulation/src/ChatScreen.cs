using Simulation;
using Svelto.ES.Legacy;
using UnityEngine;

/// <summary>
/// Chat screen that takes focus only while the HUD chat widget reports chat as enabled; the widget
/// must be set through SetChatWidget before navigation queries it.
/// </summary>
internal sealed class ChatScreen : IGuiScreen, IComponent
{
    private HUDChatWidget hudChatWidget;
    public ScreenResult GetNavigationConfig()
    {
        // When chat is disabled, NotShown leaves navigation unchanged; otherwise the panel is
        // shown and selected and the screen reports OpenScreen.
        if (hudChatWidget.IsChatEnabled())
        {
            hudChatWidget.SetUIPanelActive(true);
            hudChatWidget.SetSelected(true);
            return ScreenResult.OpenScreen;
        }
        return ScreenResult.NotShown;
    }
    public bool Hide()
    {
        hudChatWidget.SetSelected(false);
        hudChatWidget.CancelInput();
        return true;
    }
    public bool IsActive()
    {
        // The widget may not be assigned yet, so a null widget counts as inactive instead of
        // throwing.
        if (hudChatWidget == null)
            return false;
        return hudChatWidget.IsSelected();
    }
    public GuiScreens GetScreenType() => GuiScreens.Chat;
    public TopBarStyle GetTopBarStyle() => TopBarStyle.Default;
    public ShortCutMode GetShortCutMode() => ShortCutMode.NoKeyboardInputAllowed;
    public bool IsBackgroundEnabled() => false;
    public bool IsModal() => false;
    public void EnableBackground(bool enabled)
    {
    }

    internal void SetChatWidget(HUDChatWidget value)
    {
        hudChatWidget = value;
    }
}
