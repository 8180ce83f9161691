/*
 * The robot shop's view of one robot: it shows the robot picked in the showroom and turns its
 * buttons into requests (close, buy with either currency, staff feature actions, removing one's own
 * submission, reporting abuse with a message, previous and next robot). It registers with the shop
 * controller and the community presenter once injected.
 */
using System;
using System.Globalization;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

internal sealed class RobotShopModelView : MonoBehaviour, IDependencyAware, IChainListener
{
    public const string COST_NUMBER_FORMAT = "N0";
    public static readonly CultureInfo COST_CULTURE_INFO = CultureInfo.InvariantCulture;

    [Inject]
    internal RobotShopController controller { private get; set; }

    [Inject]
    internal RobotShopCommunityPresenter presenter { private get; set; }

    public UIButton previousButton;
    public UIButton nextButton;
    public GameObject reportAbuseDialog;
    public UIInput reportAbuseMessage;

    public event Action OnCloseRequestedEvent = delegate { };
    public event Action OnBuyRPRobotRequestedEvent = delegate { };
    public event Action OnBuyGCRobotRequestedEvent = delegate { };
    public event Action OnDevOnlySetFeaturedRequestedEvent = delegate { };
    public event Action OnDevOnlyHideFeaturedRequestedEvent = delegate { };
    public event Action OnDevOnlyRestoreFeaturedRequestedEvent = delegate { };
    public event Action OnRemovePlayerShopSubmissionRequestedEvent = delegate { };
    public event Action<string> OnReportAbuseRequestedEvent = delegate { };
    public event Action OnPreviousRobotRequestedEvent = delegate { };
    public event Action OnNextRobotRequestedEvent = delegate { };

    private RobotCostInfo _item;

    void IDependencyAware.OnDependenciesInjected()
    {
        controller.BindModelView(this);
        presenter.BindModelView(this);
        EventDelegate.Add(previousButton.onClick, () => OnPreviousRobotRequestedEvent());
        EventDelegate.Add(nextButton.onClick, () => OnNextRobotRequestedEvent());
    }

    public void ShowItem(RobotCostInfo item, bool hasMultiplePreviewRobots)
    {
        _item = item;
        previousButton.gameObject.SetActive(hasMultiplePreviewRobots);
        nextButton.gameObject.SetActive(hasMultiplePreviewRobots);
        reportAbuseDialog.SetActive(false);
    }

    public void Listen(object message)
    {
        if (!(message is ButtonType) || _item == null)
        {
            return;
        }
        switch ((ButtonType)message)
        {
            case ButtonType.Close:
                OnCloseRequestedEvent();
                break;
            case ButtonType.BuyRP:
                OnBuyRPRobotRequestedEvent();
                break;
            case ButtonType.BuyGC:
                OnBuyGCRobotRequestedEvent();
                break;
            case ButtonType.DevOnlyCRFSetFeatured:
                OnDevOnlySetFeaturedRequestedEvent();
                break;
            case ButtonType.DevOnlyCRFHideFeatured:
                OnDevOnlyHideFeaturedRequestedEvent();
                break;
            case ButtonType.DevOnlyCRFRestoreFeatured:
                OnDevOnlyRestoreFeaturedRequestedEvent();
                break;
            case ButtonType.RemovePlayerShopSubmission:
                OnRemovePlayerShopSubmissionRequestedEvent();
                break;
            case ButtonType.StartReportAbuse:
                reportAbuseMessage.value = string.Empty;
                reportAbuseDialog.SetActive(true);
                break;
            case ButtonType.ConfirmReportAbuse:
                reportAbuseDialog.SetActive(false);
                OnReportAbuseRequestedEvent(reportAbuseMessage.value);
                break;
        }
    }
}
