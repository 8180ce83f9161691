/*
 * The battle's pause menu view. It registers with the pause menu controller once injected, shows
 * the buttons of the battle's kind (one panel per menu type) and the quit confirmation, and
 * forwards the buttons in its chain to the controller.
 */
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

public sealed class PauseMenuWidgetSimulation : MonoBehaviour, IDependencyAware, IChainListener, IPauseMenuWidget
{
    public enum MenuType
    {
        BattleMode,
        TestMode,
        PitMode,
        ClassicMode,
        Spectator
    }

    [Inject]
    internal IPauseMenuController controller { private get; set; }

    /// <summary>
    /// Indexed by MenuType.
    /// </summary>
    public GameObject[] menuTypePanels;
    public GameObject confirmQuitDialog;

    void IDependencyAware.OnDependenciesInjected()
    {
        controller.SetWidget(this);
        base.gameObject.SetActive(false);
    }

    public void Listen(object message)
    {
        if (message is ButtonType)
        {
            controller.Clicked((ButtonType)message);
        }
    }

    public void Show()
    {
        Show(MenuType.BattleMode);
    }

    public void Show(MenuType menuType)
    {
        for (int i = 0; i < menuTypePanels.Length; i++)
        {
            menuTypePanels[i].SetActive(i == (int)menuType);
        }
        confirmQuitDialog.SetActive(false);
        base.gameObject.SetActive(true);
    }

    public void Hide()
    {
        base.gameObject.SetActive(false);
    }

    public bool IsActive()
    {
        return base.gameObject.activeSelf;
    }

    public void ShowConfirmQuitDialog(bool show)
    {
        confirmQuitDialog.SetActive(show);
    }
}
