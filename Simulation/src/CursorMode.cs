using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cursor mode as a stack over a locked base: each push puts a mode on top, each pop takes the
/// top one off, and the base stays. OnSwitch fires and the engine's cursor follows whenever the top
/// mode changes.
/// </summary>
internal sealed class CursorMode : ICursorMode
{
    public event Action<Mode> OnSwitch = delegate { };

    public Mode currentMode
    {
        get { return _modes.Count > 0 ? _modes[_modes.Count - 1] : Mode.Lock; }
    }

    public void PushFreeMode()
    {
        Push(Mode.Free);
    }

    public void PushNoKeyInputMode()
    {
        Push(Mode.LockNoKeyInput);
    }

    public void PopFreeMode()
    {
        if (_modes.Count == 0)
            return;

        Mode previous = currentMode;
        _modes.RemoveAt(_modes.Count - 1);
        Switched(previous);
    }

    void Push(Mode mode)
    {
        Mode previous = currentMode;
        _modes.Add(mode);
        Switched(previous);
    }

    void Switched(Mode previous)
    {
        Mode mode = currentMode;
        if (mode == previous)
            return;

        Cursor.lockState = mode == Mode.Free ? CursorLockMode.None : CursorLockMode.Locked;
        Cursor.visible = mode == Mode.Free;
        OnSwitch(mode);
    }

    readonly List<Mode> _modes = new List<Mode>();
}
