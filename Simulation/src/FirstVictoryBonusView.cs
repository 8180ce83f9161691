/*
 * The first-victory bonus panel in build mode. It registers with its presenter once injected; the
 * presenter shows and hides it.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class FirstVictoryBonusView : MonoBehaviour, IDependencyAware
{
    [Inject]
    internal FirstVictoryBonusPresenter presenter { private get; set; }

    void IDependencyAware.OnDependenciesInjected()
    {
        presenter.SetView(this);
    }

    public void Show()
    {
        base.gameObject.SetActive(true);
    }

    public void Hide()
    {
        base.gameObject.SetActive(false);
    }
}
