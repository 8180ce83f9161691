using System;
using Svelto.ES.Legacy;

/// <summary>
/// The battle countdown screen: showing it queues the player for a battle through the game
/// registration, hiding it leaves the queue. The registration reports its progress here.
/// </summary>
internal sealed class LobbyFlow : IGuiScreen, IComponent
{
    internal enum QueueState
    {
        NotQueued,
        RegistrationRequestSent,
        ShowingAFKWarning,
        WaitingForBlockTimeCompletionDueToAFK,
        MatchFound
    }

    /// <summary>The registration that queues the player; it hands itself over once injected.</summary>
    internal GameRegistration Registration;

    /// <summary>Sets the queue state.</summary>
    public void SetState(QueueState state)
    {
        _state = state;
    }

    /// <summary>Kicked from a match: the player waits in the queue again.</summary>
    public void OnKicked()
    {
        _state = QueueState.RegistrationRequestSent;
    }

    /// <summary>Whether a join reply is wanted: only while the screen waits in the queue.</summary>
    public bool IsWaitingForJoinReply()
    {
        return _active && _state == QueueState.RegistrationRequestSent;
    }

    /// <summary>A match was found.</summary>
    public void OnMatchFound(int first, int second, int third)
    {
        _state = QueueState.MatchFound;
    }

    /// <summary>Leaves the queue and shows why in an error dialogue; OK runs onOk.</summary>
    public void LeaveQueueWithError(string titleKey, string okKey, string reason, Action onOk)
    {
        _state = QueueState.NotQueued;
        ErrorWindow.ShowErrorWindow(new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(titleKey), reason,
                                                         StringTableBase<StringTable>.Instance.GetString(okKey), onOk), null, false);
    }

    public GuiScreens GetScreenType()
    {
        return GuiScreens.BattleCountdown;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.Default;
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
        return false;
    }

    public ScreenResult GetNavigationConfig()
    {
        _active = true;
        if (!Registration.IsRegisteringOrRegistered())
            Registration.RetryRegistration();
        return ScreenResult.OpenScreen;
    }

    public bool Hide()
    {
        _active = false;
        if (Registration.IsRegisteringOrRegistered())
            Registration.RequestDeregistration();
        _state = QueueState.NotQueued;
        return true;
    }

    public void EnableBackground(bool enable)
    {
    }

    public bool IsActive()
    {
        return _active;
    }

    QueueState _state;
    bool _active;
}
