/*
 * The enter-code screen's view. It registers with its controller once injected. Confirm in the
 * screen's chain submits the typed code, Cancel closes the screen; after a code is redeemed the
 * controller calls Confirm, which clears the field and shows the success panel.
 */
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

public sealed class EnterCodeScreen : MonoBehaviour, IDependencyAware, IChainListener
{
    [Inject]
    internal EnterCodeScreenController controller { private get; set; }

    [Inject]
    internal GuiScreenManager screenManager { private get; set; }

    public UIInput codeInput;
    public GameObject successPanel;

    void IDependencyAware.OnDependenciesInjected()
    {
        controller.screen = this;
        base.gameObject.SetActive(false);
    }

    public void Listen(object message)
    {
        if (message is ButtonType)
        {
            switch ((ButtonType)message)
            {
                case ButtonType.Confirm:
                    controller.SubmitCode(codeInput.value);
                    break;
                case ButtonType.Cancel:
                    screenManager.SetScreenState(GuiScreens.None, GuiInputType.Toggle);
                    break;
            }
        }
    }

    public void Show()
    {
        base.gameObject.SetActive(true);
        successPanel.SetActive(false);
    }

    public void Hide()
    {
        base.gameObject.SetActive(false);
    }

    public bool IsActive()
    {
        return base.gameObject.activeSelf;
    }

    public void Confirm()
    {
        codeInput.value = string.Empty;
        successPanel.SetActive(true);
    }
}
