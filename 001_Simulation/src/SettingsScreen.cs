using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The settings panel. It hands itself to the settings screen at its start and starts hidden; its
/// OK and Cancel buttons close the screen.
/// </summary>
public sealed class SettingsScreen : MonoBehaviour, IChainListener
{
    [Inject]
    internal SettingsScreenComponent Screen { private get; set; }

    [Inject]
    internal GuiScreenManager ScreenManager { private get; set; }

    void Start()
    {
        Screen.View = this;
        Hide();
    }

    public void Listen(object message)
    {
        if (!(message is ButtonType))
            return;

        ButtonType buttonType = (ButtonType)message;
        if (buttonType == ButtonType.SettingsOk || buttonType == ButtonType.SettingsCancel)
            ScreenManager.SetScreenState(GuiScreens.SettingsScreen, GuiInputType.Hide);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }
}
