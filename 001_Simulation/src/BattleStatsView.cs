using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The battle stats panel. It hands itself to the battle stats screen once injected and starts
/// hidden; the buttons in its chain are the screen's.
/// </summary>
public sealed class BattleStatsView : MonoBehaviour, IDependencyAware, IChainListener
{
    [Inject]
    internal BattleStatsScreen Screen { private get; set; }

    void IDependencyAware.OnDependenciesInjected()
    {
        Screen.View = this;
        Hide();
    }

    public void Listen(object message)
    {
        if (message is ButtonType)
        {
            Screen.Clicked((ButtonType)message);
        }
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
