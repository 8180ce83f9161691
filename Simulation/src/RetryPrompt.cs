/*
 * Shows a retry dialog once per request, on a later tick rather than during the call that asks for
 * it. Begin stores the retry count and callback and marks the prompt pending. After EnableTicking
 * has been called, the next Tick builds the localised text and shows the dialog. Confirming the
 * dialog resets the state and reports true to the callback.
 */
using System;
using Svelto.IoC;
using Svelto.Ticker;

sealed class RetryPrompt : ITickable
{
    [Inject]
    public InfoScreenPresenter Dialog { private get; set; }

    internal void EnableTicking()
    {
        _tickingEnabled = true;
    }

    internal void Begin(int retryCount, Action<bool> onComplete)
    {
        _retryCount = retryCount;
        _onComplete = onComplete;
        _state      = RetryState.Pending;
    }

    public void Tick(float deltaTime)
    {
        // Ticks before EnableTicking are ignored, so a pending prompt waits until ticking is
        // enabled.
        if (!_tickingEnabled)
            return;

        if (_state == RetryState.Pending)
        {
            ShowPrompt();
            // Moving to Shown keeps later ticks from showing the dialog again.
            _state = RetryState.Shown;
        }
    }

    void ShowPrompt()
    {
        string body;
        // A count of exactly 1 uses a different text from every other count, including 0. Both
        // texts replace the same placeholder with the count.
        if (_retryCount == 1)
            body = StringTableBase<StringTable>.Instance.GetReplaceString(ResourceStrings.Lookup(-700112582),
                       ResourceStrings.Lookup(-700112610), _retryCount.ToString());
        else
            body = StringTableBase<StringTable>.Instance.GetReplaceString(ResourceStrings.Lookup(-700112629),
                       ResourceStrings.Lookup(-700112610), _retryCount.ToString());

        GenericErrorData errorData = new GenericErrorData(
            StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700112532)), body,
            StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095459)), OnConfirmed);

        Dialog.ShowError(errorData);
    }

    void Complete(bool result)
    {
        // The state is reset before the callback runs, so a callback that calls Begin again leaves
        // a new pending prompt instead of having it cleared.
        _state = RetryState.Idle;
        _onComplete(result);
    }

    /// <summary>
    /// Confirmation is the only path to Complete here, so the callback always receives true.
    /// </summary>
    void OnConfirmed()
    {
        Complete(true);
    }

    int          _retryCount;
    Action<bool> _onComplete;
    RetryState   _state;
    bool         _tickingEnabled;

    enum RetryState
    {
        Idle,
        Pending,
        Shown
    }
}
