/*
 * The dialog that submits the current robot to the shop: its name and description, its thumbnail
 * and the prices it will sell for. Confirm hands the name and description to the upload presenter;
 * dragging the preview moves the thumbnail's camera, and letting go asks for the final render. It
 * registers with the presenter once injected.
 */
using System;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership
{
    internal sealed class RobotSubmissionView : MonoBehaviour, IDependencyAware, IChainListener
    {
        [Inject]
        internal RobotUploadPresenter presenter { private get; set; }

        public UIInput nameInput;
        public UIInput descriptionInput;
        public UITexture thumbnail;
        public UILabel rpPriceLabel;
        public UILabel gcPriceLabel;
        public UILabel upgradePriceLabel;
        public GameObject upgradesRoot;
        public GameObject notEnoughMoneyRoot;
        public GameObject premiumColorRoot;

        public event Action<string, string> OnUploadConfirmedEvent = delegate { };
        public event Action CameraTransformationUpdated = delegate { };
        public event Action CameraTransformationUpdateStopped = delegate { };

        void IDependencyAware.OnDependenciesInjected()
        {
            presenter.BindRobotSubmissionView(this);
            gameObject.SetActive(false);
        }

        public void Show(string robotName, Texture2D robotThumbnail, uint upgradePrice, uint gcPrice, uint rpPrice, bool canAfford, bool hasUpgrades, bool usesPremiumColor)
        {
            nameInput.value = robotName;
            descriptionInput.value = string.Empty;
            UpdateThumbnail(robotThumbnail);
            rpPriceLabel.text = rpPrice.ToString();
            gcPriceLabel.text = gcPrice.ToString();
            upgradePriceLabel.text = upgradePrice.ToString();
            upgradesRoot.SetActive(hasUpgrades);
            notEnoughMoneyRoot.SetActive(!canAfford);
            premiumColorRoot.SetActive(usesPremiumColor);
            gameObject.SetActive(true);
        }

        public void UpdateThumbnail(Texture2D robotThumbnail)
        {
            thumbnail.mainTexture = robotThumbnail;
        }

        public void Listen(object message)
        {
            if (!(message is ButtonType))
            {
                return;
            }
            switch ((ButtonType)message)
            {
                case ButtonType.Confirm:
                    gameObject.SetActive(false);
                    OnUploadConfirmedEvent(nameInput.value, descriptionInput.value);
                    break;
                case ButtonType.Cancel:
                    gameObject.SetActive(false);
                    break;
            }
        }

        void OnDrag(Vector2 delta)
        {
            CameraTransformationUpdated();
        }

        void OnPress(bool isPressed)
        {
            if (!isPressed)
            {
                CameraTransformationUpdateStopped();
            }
        }
    }
}
