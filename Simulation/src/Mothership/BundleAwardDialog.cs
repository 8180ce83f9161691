/*
 * A reward dialog that is shown and hidden by an injected controller. Once injection finishes, it
 * registers itself with that controller, which then drives Show and Hide. Both methods toggle the
 * component and its game object together.
 */
using UnityEngine;

namespace Mothership
{
    public class BundleAwardDialog : MonoBehaviour, IDependencyAware
    {
        public UIButton Submit;
        public UILabel Bundles;
        BundleAwardController bundleAwardController;

        [Svelto.IoC.Inject]
        public BundleAwardController Controller
        {
            get { return bundleAwardController; }
            set { bundleAwardController = value; }
        }

        public void Show()
        {
            enabled = true;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            enabled = false;
            gameObject.SetActive(false);
        }

        public void OnDependenciesInjected()
        {
            // The controller is only set during injection, so calling it any earlier would hit a
            // null.
            Controller.SetDialog(this);
        }
    }
}
