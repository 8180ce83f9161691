using Fabric;
using Svelto.ES.Legacy;
using Svelto.IoC;

/// <summary>
/// The garage's pause menu: QuitGame asks for confirmation, Confirm quits the game, Cancel closes
/// the menu. It opens only once its view has registered.
/// </summary>
internal sealed class PauseMenuMothershipController : IGuiScreen, IPauseMenuController, IComponent
{
    [Inject]
    public GuiScreenManager ScreenController { private get; set; }

    public void SetWidget(IPauseMenuWidget widget)
    {
        _widget = widget;
    }

    public void Clicked(ButtonType id)
    {
        EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));

        if (id == ButtonType.QuitGame)
            _widget.ShowConfirmQuitDialog(true);
        else if (id == ButtonType.Confirm)
            ApplicationQuitter.QuitNow();
        else if (id == ButtonType.Cancel)
            ScreenController.SetScreenState(GuiScreens.None, GuiInputType.Toggle);
    }

    public GuiScreens GetScreenType()
    {
        return GuiScreens.PauseMenu;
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
        if (_widget == null)
            return ScreenResult.NotShown;

        _widget.Show();
        return ScreenResult.OpenScreen;
    }

    public bool Hide()
    {
        if (_widget != null)
            _widget.Hide();
        return true;
    }

    public void EnableBackground(bool enable)
    {
    }

    public bool IsActive()
    {
        return _widget != null && _widget.IsActive();
    }

    IPauseMenuWidget _widget;
}
