using Svelto.IoC;

/// <summary>
/// Frees the cursor while the toggle axis is held or an error window is open, and restores it when
/// released, only on the idle screen.
/// </summary>
sealed class CursorModeInputHandler : BaseCubeComponent, IInputComponent, Svelto.ES.Legacy.IComponent, Svelto.Ticker.ITickable, Svelto.Ticker.ITickableBase
{
    bool cursorToggled;

    /// <summary>
    /// Each frame, an open error window forces a locked cursor free even outside edit input.
    /// </summary>
    void Svelto.Ticker.ITickable.Tick(float delta)
    {
        if (ErrorWindow.IsErrorWindowOpen() && CursorMode.currentMode == Mode.Lock)
        {
            CursorMode.PushFreeMode();
        }
    }

    [Inject] internal ICursorMode      CursorMode { private get; set; }
    [Inject] internal GuiScreenManager InputGate  { private get; set; }

    public void HandleEditingInput(InputEditingData data)
    {
        bool errorWindowOpen = false;
        if (ErrorWindow.IsErrorWindowOpen())
        {
            errorWindowOpen = true;
        }

        if (InputGate.IsIdleScreen())
        {
            if (data[EditingInputAxis.MULTIPLIER_AND_TOGGLE_CURSOR] != 0f || errorWindowOpen)
                FreeCursor();
            else
                RestoreCursor();
        }
    }

    /// <summary>
    /// cursorToggled makes the sound and the push happen once per toggle instead of every frame.
    /// </summary>
    void FreeCursor()
    {
        if (!cursorToggled)
        {
            Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700069597), Fabric.EventAction.PlaySound);
            cursorToggled = true;

            if (CursorMode.currentMode == Mode.Lock)
            {
                CursorMode.PushFreeMode();
            }
        }
    }

    /// <summary>
    /// A pop happens only if the mode is still Free, so a pop is never issued against the lock.
    /// </summary>
    void RestoreCursor()
    {
        if (cursorToggled)
        {
            Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700069607), Fabric.EventAction.PlaySound);
            cursorToggled = false;

            if (CursorMode.currentMode == Mode.Free)
            {
                CursorMode.PopFreeMode();
            }
        }
    }
}
