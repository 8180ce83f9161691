/*
 * Drives the league badge reward screen from a reward-state service answer. After framework
 * initialisation it requests the state flags. When they are Visible, it refreshes the
 * unlocked-items data, then the cube inventory, then raises the injected callback list and marks
 * itself ready; otherwise it is ready at once. The badge view is supplied separately through
 * SetBadgeScreen. Showing, hiding and activity checks all go through that view, so it must be set
 * before the screen is navigated to.
 */
using System;
using Mothership;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class LeagueBadgeRewardController : IGuiScreen, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization, IComponent, ILeagueBadgeAwardsController
{
    public LeagueRewardBadgeUnlockScreen badgeScreen;

    public bool isReady;

    #region IGuiScreen Impl

    public GuiScreens GetScreenType()
    {
        return GuiScreens.LeagueBadgeRewardsScreen;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.OffScreen;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.AnyKeyClear;
    }

    public bool IsBackgroundEnabled()
    {
        return true;
    }

    public bool IsModal()
    {
        return false;
    }

    public void EnableBackground(bool uiBackgroundEnable)
    {
    }

    #endregion

    /// <summary>
    /// Last reward-state answer. Visible decides whether item data is refreshed, Enabled drives
    /// HasNewUnlocks, and Index selects what the screen shows.
    /// </summary>
    private StateFlags _unlockData;
    private GuiScreenManager _stateService;
    private IServiceRequestFactory _serviceRequestFactory;
    private CallbackList _signalBundle;
    private IUnlockedItemsData _unlockedItemsData;
    private CubeInventory _unlockedItemsDataHandler;

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        RequestScreenData();
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // Dropping the view makes IsActive and IsBadgeReady report false afterwards.
        badgeScreen = null;
    }

    [Inject]
    public GuiScreenManager ScreenRouter
    {
        private get { return _stateService; }
        set { _stateService = value; }
    }

    [Inject]
    public IServiceRequestFactory RequestFactory
    {
        private get { return _serviceRequestFactory; }
        set { _serviceRequestFactory = value; }
    }

    [Inject]
    public CallbackList BadgeUnlocker
    {
        private get { return _signalBundle; }
        set { _signalBundle = value; }
    }

    [Inject]
    public IUnlockedItemsData UnlockedItems
    {
        private get { return _unlockedItemsData; }
        set { _unlockedItemsData = value; }
    }

    [Inject]
    public CubeInventory RewardRefresher
    {
        private get { return _unlockedItemsDataHandler; }
        set { _unlockedItemsDataHandler = value; }
    }

    /// <summary>
    /// Ready needs both the view and a finished data load; a failed request leaves isReady false.
    /// </summary>
    public bool IsBadgeReady()
    {
        return badgeScreen != null && isReady;
    }

    private void RequestScreenData()
    {
        var await = RequestFactory.Create<RewardDataRequest>();
        await.SetAnswer(new ServiceAnswer<StateFlags>(OnBehaviourRequestSuccess, OnBehaviourFailed));
        await.Execute();
    }

    private void OnBehaviourRequestSuccess(StateFlags responseScreenData)
    {
        _unlockData = responseScreenData;
        // The two refreshes are chained, so the inventory rebuild starts only after the
        // unlocked-items data has refreshed. Readiness is set only at the end of the chain.
        if (_unlockData.Visible)
            _unlockedItemsData.Refresh(() =>
            {
                _unlockedItemsDataHandler.Refresh(OnModelsRebuilt);
            });
        else
            isReady = true;
    }


    private void OnBehaviourFailed(ServiceBehaviour err)
    {
        isReady = false;
        _unlockData = default(StateFlags);
        ErrorWindow.ShowStandardErrorWindow(err);
    }

    public bool HasNewUnlocks()
    {
        var canShow = false;
        if (_unlockData.Enabled)
        {
            canShow = true;
        }

        return canShow;
    }

    public void SetBadgeScreen(LeagueRewardBadgeUnlockScreen screen)
    {
        this.badgeScreen = screen;
    }

    public ScreenResult GetNavigationConfig()
    {
        // Showing happens here as a side effect of building the navigation result, using the index
        // from the last answer.
        badgeScreen.Show(_unlockData.Index);
        return default(ScreenResult);
    }

    public bool Hide()
    {
        // Returns false and leaves the real hide to ResolvedHide, which runs when the hide
        // animation calls back.
        badgeScreen.PlayHideAnimation(ResolvedHide);
        return false;
    }

    public bool IsActive()
    {
        return (badgeScreen != null && badgeScreen.IsActive());
    }

    private void ResolvedHide()
    {
        badgeScreen.Hide();
        _stateService.SetScreenState(GuiScreens.None, GuiInputType.Hide);
    }

    private void OnModelsRebuilt()
    {
        _signalBundle.Raise();
        isReady = true;
    }
}
