using System.Collections;
using Svelto.IoC;
using Svelto.Tasks;

/// <summary>
/// After any purchase it refreshes unlocked items, wallet and bonuses, then reloads the shop and
/// returns to the garage.
/// </summary>
sealed class RobotShopPurchaseHandler : IDependencyAware
{
    void IDependencyAware.OnDependenciesInjected()
    {
        PurchaseNotifier.AddPurchaseListener((item, response) =>
        {
            // The shop reload waits for the unlocked-items refresh, and the garage routine waits
            // for the reload.
            UnlockedItems.Refresh(() => ItemsShopController.Refresh(OnItemsReloaded));
            Wallet.RefreshBalance();
            StoreNavigator.TryForRemainingTimeAndStart(true);

            // Analytics are recorded only for GC purchases, tagged by item id with the computed
            // price.
            if (response.GetTransactionResult() == Mothership.RobotShopTransactionType.GCPurchase)
            {
                AnalyticsTracker.TrackTagIncrement(item.GetId().ToString(),
                                                   item.GetGroup().ComputeScaledValue(item.GetTier(), item.GetScore(), item.GetDiscount()));
            }
        });
    }

    [Inject] internal CubeInventory                         ItemsShopController { private get; set; }
    [Inject] internal IUnlockedItemsData                    UnlockedItems       { private get; set; }
    [Inject] internal CallbackList                          ShopSettings        { private get; set; }
    [Inject] internal Mothership.IWallet                    Wallet              { private get; set; }
    [Inject] internal BonusModifierService                  StoreNavigator      { private get; set; }
    [Inject] internal GuiScreenManager                      ScreenNavigator     { private get; set; }
    [Inject] internal RobotShopPurchasePresenter            PurchaseNotifier    { private get; set; }
    [Inject] internal Mothership.RobotShopLoadingPresenter  LoadingPresenter    { private get; set; }
    [Inject] internal GarageController                      LoadingScreen       { private get; set; }
    [Inject] internal LevelUpScreenPresenter                LoadingTracker      { private get; set; }
    [Inject] public   GuiScreenManager                      ShortCutRouter      { private get; set; }

    /// <summary>
    /// The level-up popup must report done before loading is finished, and the garage opens only
    /// after the popup closes.
    /// </summary>
    IEnumerator GarageOpenRoutine()
    {
        LoadingTracker.RequestLevelUp();

        while (!LoadingTracker.IsPopupDone())
            yield return null;

        LoadingPresenter.NotifyLoadingDone();
        ShortCutRouter.SetShortCutMode(ShortCutMode.AnyKeyClear);
        LoadingTracker.ShowLevelUp();
        Utility.Console.LogWarning(ResourceStrings.Lookup(-700114749));

        while (LoadingTracker.IsActive())
            yield return null;

        ScreenNavigator.SetScreenState(GuiScreens.Garage, GuiInputType.Show);
        // The open request is pushed here and popped in FinishGarageOpen once the garage data is
        // loaded, so the two must stay paired.
        LoadingScreen.PushOpenRequest();
        LoadingScreen.LoadGarageDataThen(FinishGarageOpen);
    }

    void FinishGarageOpen()
    {
        LoadingScreen.SyncSlotToServer();
        LoadingScreen.RefreshSlotsView();
        LoadingScreen.PopOpenRequest();
    }

    void OnItemsReloaded()
    {
        LoadingScreen.SetPreviewing(false);
        TaskRunner.Instance.Run(GarageOpenRoutine(), true);
    }
}
