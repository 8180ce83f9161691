/*
 * The robot shop's purchase dialogs: too many garage slots, not enough of a currency, and the
 * confirmation of a purchase with its price. Its buttons become the purchase presenter's confirm,
 * cancel, close and buy-currency events. It registers with the presenter once injected.
 */
using System;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

internal sealed class RobotShopTransactionView : MonoBehaviour, IDependencyAware, IChainListener
{
    [Inject]
    internal RobotShopPurchasePresenter presenter { private get; set; }

    public GameObject tooManySlotsDialog;
    public UILabel maxSlotsLabel;
    public GameObject notEnoughRPDialog;
    public GameObject buyRPConfirmationDialog;
    public GameObject notEnoughMoneyDialog;
    public GameObject buyGCConfirmationDialog;
    public UILabel priceLabel;

    public event Action OnConfirmEvent = delegate { };
    public event Action OnCancelEvent = delegate { };
    public event Action OnCloseEvent = delegate { };
    public event Action OnPurchaseEvent = delegate { };

    void IDependencyAware.OnDependenciesInjected()
    {
        presenter.BindTransactionView(this);
        CloseAllDialogs();
    }

    public void ShowTooManySlotsDialog(uint maxSlots)
    {
        maxSlotsLabel.text = maxSlots.ToString();
        tooManySlotsDialog.SetActive(true);
    }

    public void ShowNotEnoughRPDialog(uint price)
    {
        ShowPriceDialog(notEnoughRPDialog, price);
    }

    public void ShowBuyRPConfirmationDialog(uint price)
    {
        ShowPriceDialog(buyRPConfirmationDialog, price);
    }

    public void ShowNotEnoughMoneyDialog(uint price)
    {
        ShowPriceDialog(notEnoughMoneyDialog, price);
    }

    public void ShowBuyGCConfirmationDialog(uint price)
    {
        ShowPriceDialog(buyGCConfirmationDialog, price);
    }

    public void CloseAllDialogs()
    {
        tooManySlotsDialog.SetActive(false);
        notEnoughRPDialog.SetActive(false);
        buyRPConfirmationDialog.SetActive(false);
        notEnoughMoneyDialog.SetActive(false);
        buyGCConfirmationDialog.SetActive(false);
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
                OnConfirmEvent();
                break;
            case ButtonType.Cancel:
                OnCancelEvent();
                break;
            case ButtonType.Close:
                OnCloseEvent();
                break;
            case ButtonType.Purchase:
                OnPurchaseEvent();
                break;
        }
    }

    private void ShowPriceDialog(GameObject dialog, uint price)
    {
        priceLabel.text = price.ToString(RobotShopModelView.COST_NUMBER_FORMAT, RobotShopModelView.COST_CULTURE_INFO);
        dialog.SetActive(true);
    }
}
