using System;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// Shows the planet entry dialogue and sets the state of each game mode from its injected
/// availability source.
/// </summary>
sealed class EnterPlanetScreen : IGuiScreen, Svelto.ES.Legacy.IComponent
{
    Mothership.EnterPlanetDialogue dialogue;
    Action                         onShown = delegate { };

    [Inject] public GameModeGate                BattleOnlineAvailability { private get; set; }
    [Inject] public GameModeAvailability        ClassicModeAvailability  { private get; set; }
    [Inject] public RankingAvailabilityGate     RankedModeAvailability   { private get; set; }
    [Inject] public GameModeAvailabilityHandler PitModeAvailability      { private get; set; }
    [Inject] public IServiceRequestFactory      RequestFactory           { private get; set; }

    public void AddShownListener(Action listener)
    {
        onShown += listener;
    }

    public void RemoveShownListener(Action listener)
    {
        onShown -= listener;
    }

    public GuiScreens GetScreenType()
    {
        return GuiScreens.EnterPlanetDialogue;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.FullScreenInterface;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.AllShortCuts;
    }

    public bool IsBackgroundEnabled()
    {
        return true;
    }

    public bool IsModal()
    {
        return false;
    }

    public void EnableBackground(bool enable)
    {
    }

    public void SetDialogue(Mothership.EnterPlanetDialogue enterPlanetDialogue)
    {
        dialogue = enterPlanetDialogue;
    }

    public bool IsActive()
    {
        if (dialogue == null)
            return false;

        return dialogue.IsActive();
    }

    /// <summary>
    /// Every mode is locked first and opened afterwards by RefreshAvailability, so no mode looks
    /// available before its real state is known.
    /// </summary>
    public ScreenResult GetNavigationConfig()
    {
        dialogue.Show();
        dialogue.SetBattleOnlineAvailability(GameModeAvailabilityState.RankingTooLowLocked);
        dialogue.SetClassicModeAvailability(GameModeAvailabilityState.RankingTooLowLocked);
        dialogue.SetPitModeAvailability(GameModeAvailabilityState.RankingTooLowLocked);
        dialogue.SetRankedModeAvailability(GameModeAvailabilityState.RankingTooLowLocked);
        // Listeners run between the lock and the refresh, so they see every mode locked.
        onShown();
        RefreshAvailability();

        return default(ScreenResult);
    }

    /// <summary>
    /// Throws if SetDialogue was never called.
    /// </summary>
    public bool Hide()
    {
        dialogue.Hide();
        return true;
    }

    void RefreshAvailability()
    {
        dialogue.SetBattleOnlineAvailability(BattleOnlineAvailability.GetAvailability());
        dialogue.SetClassicModeAvailability(ClassicModeAvailability.GetAvailability());
        dialogue.SetPitModeAvailability(PitModeAvailability.GetAvailability());
        dialogue.SetRankedModeAvailability(RankedModeAvailability.GetAvailabilityState());
    }
}
