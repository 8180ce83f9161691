using Svelto.ES.Legacy;

/// <summary>
/// The level rewards screen: it shows and hides the rewards table and the bonus columns that
/// register themselves here.
/// </summary>
internal sealed class RewardsController : IGuiScreen, IComponent, IRewardController
{
    internal LevelRewardsWidget injectedLevelRewardsWidget;

    public IResultPanel RewardsWidget { private get; set; }

    public IResultPanel SinglePlayerWidget { private get; set; }

    public void RegisterView(HeroBonusesRewardsWidget view)
    {
        _bonusesView = view;
    }

    public GuiScreens GetScreenType()
    {
        return GuiScreens.LevelRewards;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.OffScreen;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyEsc;
    }

    public bool IsBackgroundEnabled()
    {
        return true;
    }

    public bool IsModal()
    {
        return true;
    }

    public ScreenResult GetNavigationConfig()
    {
        if (injectedLevelRewardsWidget == null)
            return ScreenResult.NotShown;

        injectedLevelRewardsWidget.PlayShowAnimations();
        if (_bonusesView != null)
            _bonusesView.Show();
        return ScreenResult.OpenScreen;
    }

    public bool Hide()
    {
        if (injectedLevelRewardsWidget != null)
            injectedLevelRewardsWidget.Hide();
        if (_bonusesView != null)
            _bonusesView.Hide();
        return true;
    }

    public void EnableBackground(bool enable)
    {
    }

    public bool IsActive()
    {
        return injectedLevelRewardsWidget != null && injectedLevelRewardsWidget.IsActive();
    }

    HeroBonusesRewardsWidget _bonusesView;
}
