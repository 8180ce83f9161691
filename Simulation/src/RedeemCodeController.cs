/*
 * Redeems a code entered by the player, choosing between two service requests by testing the
 * uppercased code against a regular expression. Matching codes go to a redeem request and others
 * to a purchase request. Both success paths refresh wallet, unlocked items, store and garage in
 * sequence before calling onSuccess. Errors appear in an error window and then call
 * onHandlerError.
 */
using System;
using Mothership;
using Svelto.IoC;
using Svelto.ServiceLayer;
using System.Text.RegularExpressions;

internal sealed class RedeemCodeController
{
    public RedeemCodeController()
    {
    }

    #region Inject stuff

    [Inject]
    internal IServiceRequestFactory ServiceRequestFactory { private get; set; }

    [Inject]
    internal IWallet Wallet { private get; set; }

    [Inject]
    internal GarageController GarageState { private get; set; }

    [Inject]
    internal BonusModifierService ScreenBlocker { private get; set; }

    [Inject]
    internal CubeInventory StoreRefresher { private get; set; }

    [Inject]
    internal TechTreeScreen AppNavigation { private get; set; }

    [Inject]
    public CallbackList Progression { private get; set; }

    [Inject]
    public IUnlockedItemsData UnlockedItems { private get; set; }

    #endregion

    /// <summary>
    /// The caller passes the uppercased key, so the pattern is matched against uppercase text.
    /// </summary>
    private bool IsOfflineKey(string key)
    {
        return REGEX_OFFLINE_CHECK.IsMatch(key);
    }

    /// <summary>
    /// While a submission is in progress, further calls return without calling either callback.
    /// Every answer path clears the flag.
    /// </summary>
    public void RedeemCode(string key, Action onSuccess, Action onHandlerError)
    {
        if (this._submissionInProgress)
        {
            return;
        }
        if (this.IsOfflineKey(key.ToUpperInvariant()))
        {
            // The redeem request gets the uppercased key, while the purchase request gets the key
            // as typed.
            RedeemCodeRequest redeemCodeRequest = this.ServiceRequestFactory.Create<RedeemCodeRequest, string>(key.ToUpperInvariant());
            redeemCodeRequest.SetAnswer(new ServiceAnswer<ColorEntry>(delegate (ColorEntry data)
            {
                this.OfflineSubmitTabSuccess(data, onSuccess);
            }, delegate (ServiceBehaviour behaviour)
            {
                this.OnOnlineSubmissionHandlerError(behaviour, onHandlerError);
            }));
            redeemCodeRequest.Execute();
        }
        else
        {
            PurchaseRequest purchaseRequest = this.ServiceRequestFactory.Create<PurchaseRequest, string>(key);
            purchaseRequest.SetAnswer(new ServiceAnswer<PurchaseAnswer>(delegate (PurchaseAnswer result)
            {
                this.OnlineSubmitTabSuccess(result, onSuccess, onHandlerError);
            }, delegate (ServiceBehaviour behaviour)
            {
                this.OnOnlineSubmissionHandlerError(behaviour, onHandlerError);
            }));
            purchaseRequest.Execute();
        }
        this._submissionInProgress = true;
    }

    /// <summary>
    /// label and scale are used as currency name and amount. A positive amount is tracked as a real
    /// purchase, and zero or below as a custom design.
    /// </summary>
    private void OfflineSubmitTabSuccess(ColorEntry data, Action onSuccess)
    {
        this._submissionInProgress = false;
        string tabCurrency = data.label;
        float tabAmount = data.scale;
        if (tabAmount > 0f)
        {
            AchievementTracker.TrackRealPurchase(tabCurrency, tabAmount);
        }
        else
        {
            AchievementTracker.TrackCustomDesign(tabCurrency);
        }
        this.DataUpdateProcess(onSuccess);
    }

    /// <summary>
    /// A purchase answer can still report failure. In that case its own message is shown and
    /// onHandlerError runs instead of the refresh.
    /// </summary>
    private void OnlineSubmitTabSuccess(PurchaseAnswer result, Action onSuccess, Action onHandlerError)
    {
        this._submissionInProgress = false;
        if (result.GetSuccess())
        {
            this.DataUpdateProcess(onSuccess);
        }
        else
        {
            ErrorWindow.ShowErrorWindow(new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700074403)), result.GetMessage(), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095459)), null), null, false);
            if (onHandlerError != null)
            {
                onHandlerError();
            }
        }
    }

    /// <summary>
    /// The balance refresh and screen blocker start immediately. Unlocked items, store and garage
    /// data then load one after another through callbacks. Progression is raised right after the
    /// garage ready wait is registered, so it may fire before onSuccess.
    /// </summary>
    private void DataUpdateProcess(Action onSuccess)
    {
        this.Wallet.RefreshBalance();
        this.ScreenBlocker.TryForRemainingTimeAndStart(true);
        this.UnlockedItems.Refresh(delegate
        {
            this.StoreRefresher.Refresh(delegate
            {
                this.GarageState.LoadGarageData();
                this.GarageState.RunWhenReady(delegate
                {
                    this.GarageState.SyncSlotThen(null);
                    if (onSuccess != null)
                    {
                        onSuccess();
                    }
                });
                this.Progression.Raise();
            });
        });
    }

    private void OnOnlineSubmissionHandlerError(ServiceBehaviour serviceBehaviour, Action onHandlerError)
    {
        this._submissionInProgress = false;
        ErrorWindow.ShowErrorWindow(new GenericErrorData(serviceBehaviour.errorTitle, serviceBehaviour.errorBody, StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095459)), null), null, true);
        if (onHandlerError != null)
        {
            onHandlerError();
        }
    }

    private bool _submissionInProgress;
    private readonly Regex REGEX_OFFLINE_CHECK = new Regex(ResourceStrings.Lookup(-700074483));
}
