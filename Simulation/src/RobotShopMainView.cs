/*
 * The robot shop's root view: the showroom (the community list) and the model view of one robot,
 * one shown at a time. It registers with the robot shop controller once injected.
 */
using Svelto.IoC;
using UnityEngine;

internal sealed class RobotShopMainView : MonoBehaviour, IDependencyAware
{
    [Inject]
    internal RobotShopController controller { private get; set; }

    public GameObject showroom;
    public GameObject modelView;

    public bool IsActive
    {
        get { return base.gameObject.activeSelf; }
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        controller.SetMainView(this);
        base.gameObject.SetActive(false);
    }

    public void Show()
    {
        base.gameObject.SetActive(true);
    }

    public void Hide()
    {
        base.gameObject.SetActive(false);
    }

    public void SwitchToModelView()
    {
        showroom.SetActive(false);
        modelView.SetActive(true);
    }

    public void SwitchToShowroomView()
    {
        modelView.SetActive(false);
        showroom.SetActive(true);
    }
}
