/*
 * Runs the premium purchase screen. Once dependencies are injected, it registers itself with both
 * services and subscribes to player premium time and the package list. Package data fills six
 * duration and price labels. The remaining time is shown from the notification and then refreshed
 * every frame while the player is premium. Update also shows the bonus days for the selected
 * package. Listen handles ButtonType messages to buy the selected package, confirm the purchase or
 * close dialogs. OnDestroy removes both subscriptions.
 */
using System;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

public sealed class BuyPremiumView : MonoBehaviour, IDependencyAware, IChainListener
{
    public UILabel[] priceLabels;
    public UILabel[] timeLabels;
    public UIToggleCheckboxGroup checkboxGroup;
    public UIPanel confirmDialog;
    public UIPanel notEnoughMoneyDialog;
    public UILabel confirmPurchaseLabel;
    public UILabel confirmPurchasePrice;
    public UILabel daysLabel;
    public UILabel hoursLabel;
    public UILabel minutesLabel;
    public UILabel plusDaysLabel;
    public UILabel plusDaysLabelConst;

    /// <summary>
    /// Tracks Show and Hide for IsActive.
    /// </summary>
    private bool _isActive;

    [Inject]
    internal BuyPremiumScreen premiumDisplay { private get; set; }

    [Inject]
    internal BonusModifierService premiumMembership { private get; set; }

    void IDependencyAware.OnDependenciesInjected()
    {
        premiumMembership._buyPremiumView = this;
        premiumDisplay.View = this;
        premiumMembership.RegisterOnPremiumMembershipStart(OnPremiumPlayerDataLoaded);
        premiumMembership.RegisterOnIAPDefinitionsReceived(OnPremiumPackDataLoaded);
    }

    private void Awake()
    {
        // Placeholder zeros until time data arrives.
        daysLabel.text = "0";
        hoursLabel.text = "0";
        minutesLabel.text = "0";
    }

    private void Start()
    {
        // The screen starts hidden until Show is called.
        Hide();
    }

    private void OnPremiumPackDataLoaded(VersionedName[] packages)
    {
        // Fills exactly six entries, so packages and both label arrays need at least six elements.
        for (int i = 0; i < 6; i++)
        {
            timeLabels[i].text = packages[i].ItemName;
            // ItemName is shown as the duration and MajorVersion as the price.
            priceLabels[i].text = packages[i].MajorVersion.ToString();
        }
    }

    private void OnPremiumPlayerDataLoaded(TimeSpan timeData)
    {
        int days = timeData.Days;
        int hours = timeData.Hours;
        int minutes = timeData.Minutes;
        daysLabel.text = days.ToString();
        // Hours and minutes are padded to two digits (5 becomes "05", 12 stays "12"); days are not
        // padded.
        hoursLabel.text = ((hours <= 9) ? ("0" + hours) : hours.ToString());
        minutesLabel.text = ((minutes <= 9) ? ("0" + minutes) : minutes.ToString());
    }

    private void Update()
    {
        if (premiumMembership.DidPurchaseFinish())
        {
            // While the player is premium, the live remaining time overwrites the labels every
            // frame.
            TimeSpan timeSpan = premiumMembership.GetTimeRemaining();
            int days = timeSpan.Days;
            int hours = timeSpan.Hours;
            int minutes = timeSpan.Minutes;
            daysLabel.text = days.ToString();
            hoursLabel.text = ((hours <= 9) ? ("0" + hours) : hours.ToString());
            minutesLabel.text = ((minutes <= 9) ? ("0" + minutes) : minutes.ToString());
        }
        // A negative index means no package is selected, which hides both bonus labels.
        int currentBox = checkboxGroup.GetCurrentBox();
        if (currentBox >= 0)
        {
            plusDaysLabel.enabled = true;
            plusDaysLabelConst.enabled = true;
            // Shows the selected package's MinorVersion as "+N".
            plusDaysLabel.text = "+" + premiumMembership._iapDefinitions[currentBox].MinorVersion;
        }
        else
        {
            plusDaysLabel.enabled = false;
            plusDaysLabelConst.enabled = false;
        }
    }

    public void Listen(object message)
    {
        // Every message is ignored until SetupCheck passes, and anything that is not a ButtonType
        // is ignored too.
        if (!premiumMembership.DidPremiumAlreadyStart() || !(message is ButtonType))
        {
            return;
        }
        switch ((ButtonType)message)
        {
            case ButtonType.Purchase:
            {
                int currentBox = checkboxGroup.GetCurrentBox();
                if (currentBox >= 0)
                {
                    // The selected checkbox index is passed as the package index.
                    premiumMembership.BuyFortyFiveDaysPremiumMembership((uint)currentBox);
                }
                break;
            }
            case ButtonType.Confirm:
                premiumMembership.PurchaseThroughFortytiveDaysPremium();
                CloseDialogs();
                break;
            case ButtonType.Cancel:
                CloseDialogs();
                break;
        }
    }

    public void Show()
    {
        _isActive = true;
        base.gameObject.SetActive(true);
        // Each Show starts with both dialogs closed.
        confirmDialog.gameObject.SetActive(false);
        notEnoughMoneyDialog.gameObject.SetActive(false);
    }

    public void Hide()
    {
        _isActive = false;
        base.gameObject.SetActive(false);
    }

    public bool IsActive()
    {
        return _isActive;
    }

    private void OnDestroy()
    {
        premiumMembership.UnRegisterOnPremiumMembershipStart(OnPremiumPlayerDataLoaded);
        premiumMembership.UnRegisterOnIAPDefinitionsReceived(OnPremiumPackDataLoaded);
    }

    public void ShowConfirmationDialog(string name, uint price)
    {
        confirmDialog.gameObject.SetActive(true);
        confirmPurchaseLabel.text = name;
        confirmPurchasePrice.text = price.ToString();
    }

    public void ShowNotEnoughMoneyDialog()
    {
        notEnoughMoneyDialog.gameObject.SetActive(true);
    }

    public void CloseDialogs()
    {
        confirmDialog.gameObject.SetActive(false);
        notEnoughMoneyDialog.gameObject.SetActive(false);
    }
}
