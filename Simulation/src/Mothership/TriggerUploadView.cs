/*
 * The garage's button that starts uploading the current robot to the shop, and the label that
 * tells why an upload can't start. A click becomes the upload presenter's upload request. It
 * registers with the presenter once injected.
 */
using System;
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    internal sealed class TriggerUploadView : MonoBehaviour, IDependencyAware
    {
        [Inject]
        internal RobotUploadPresenter presenter { private get; set; }

        public UILabel errorLabel;

        public event Action OnTriggerUploadRequestedEvent = delegate { };

        void IDependencyAware.OnDependenciesInjected()
        {
            presenter.BindTriggerUploadView(this);
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public void ShowUploadError(string message)
        {
            errorLabel.text = message;
            errorLabel.gameObject.SetActive(true);
        }

        void OnClick()
        {
            errorLabel.gameObject.SetActive(false);
            OnTriggerUploadRequestedEvent();
        }
    }
}
