/// <summary>
/// Maps shortcut inputs to game-mode launches while the enter-planet dialogue is the active screen.
/// The action input and the first, third and fourth options each select one mode (Normal, Ranked,
/// ClassicMode, Pit), but only when that mode's availability check reports Enabled, and then toggle
/// the battle countdown screen. The second option toggles the practice-mode screen without any
/// availability check. ResetInput instead toggles the test-mode screen when the manager reports
/// build-or-empty and the shortcut mode allows it. Outside these conditions every handler does
/// nothing.
/// </summary>
sealed class GameModeShortcutHandler : IActionInput, IFirstOptionInput, ISecondOptionInput, IThirdOptionInput, IFourthOptionInput, IInputResetter, IInputComponent, Svelto.ES.Legacy.IComponent
{
    readonly GuiScreenManager _guiScreenManager;
    readonly RankingAvailabilityGate _rankedGate;
    readonly GameModeAvailability _classicAvailability;
    readonly GameModeAvailabilityHandler _pitAvailability;
    readonly GameModeProvider _gameModeProvider;
    readonly GameModeGate _normalGate;

    public GameModeShortcutHandler(GuiScreenManager guiScreenManager,
                                   GameModeGate normalGate,
                                   GameModeAvailability classicAvailability,
                                   GameModeAvailabilityHandler pitAvailability,
                                   RankingAvailabilityGate rankedGate,
                                   GameModeProvider gameModeProvider)
    {
        _guiScreenManager = guiScreenManager;
        _normalGate = normalGate;
        _rankedGate = rankedGate;
        _classicAvailability = classicAvailability;
        _pitAvailability = pitAvailability;
        _gameModeProvider = gameModeProvider;
    }

    /// <summary>
    /// This is an explicit interface implementation, so it can be called only through
    /// IFirstOptionInput, unlike the public option handlers below.
    /// </summary>
    void IFirstOptionInput.OnFirstOption()
    {
        // Any ranked state other than Enabled leaves both the selected mode and the screen
        // unchanged. The mode is selected before the countdown is toggled.
        if (IsOnPlanetDialogue() && _rankedGate.GetAvailabilityState() == GameModeAvailabilityState.Enabled)
        {
            _gameModeProvider.SelectGameMode(GameModeType.Ranked);
            _guiScreenManager.SetScreenState(GuiScreens.BattleCountdown, GuiInputType.Toggle);
        }
    }

    public void OnAction()
    {
        if (IsOnPlanetDialogue() && _normalGate.GetAvailability() == GameModeAvailabilityState.Enabled)
        {
            _gameModeProvider.SelectGameMode(GameModeType.Normal);
            _guiScreenManager.SetScreenState(GuiScreens.BattleCountdown, GuiInputType.Toggle);
        }
    }

    public void ResetInput()
    {
        if (_guiScreenManager.IsInBuildOrEmpty())
        {
            // Only AllShortCuts and OnlyGUINoSwitching allow the test-mode toggle. Any other
            // shortcut mode ignores the reset input.
            if (_guiScreenManager.GetShortCutMode() == ShortCutMode.AllShortCuts || _guiScreenManager.GetShortCutMode() == ShortCutMode.OnlyGUINoSwitching)
            {
                _guiScreenManager.SetScreenState(GuiScreens.TestMode, GuiInputType.Toggle);
            }
        }
    }

    public void OnSecondOption()
    {
        if (IsOnPlanetDialogue())
        {
            _guiScreenManager.SetScreenState(GuiScreens.PracticeMode, GuiInputType.Toggle);
        }
    }

    public void OnThirdOption()
    {
        if (IsOnPlanetDialogue() && _classicAvailability.GetAvailability() == GameModeAvailabilityState.Enabled)
        {
            _gameModeProvider.SelectGameMode(GameModeType.ClassicMode);
            _guiScreenManager.SetScreenState(GuiScreens.BattleCountdown, GuiInputType.Toggle);
        }
    }

    public void OnFourthOption()
    {
        if (IsOnPlanetDialogue() && _pitAvailability.GetAvailability() == GameModeAvailabilityState.Enabled)
        {
            _gameModeProvider.SelectGameMode(GameModeType.Pit);
            _guiScreenManager.SetScreenState(GuiScreens.BattleCountdown, GuiInputType.Toggle);
        }
    }

    /// <summary>
    /// This guard is shared by every option and action handler except ResetInput, which checks
    /// build-or-empty instead.
    /// </summary>
    bool IsOnPlanetDialogue()
    {
        return _guiScreenManager.GetActiveScreen() == GuiScreens.EnterPlanetDialogue;
    }
}
