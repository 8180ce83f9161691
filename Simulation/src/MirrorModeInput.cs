using System;
using Svelto.ES.Legacy;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Toggles mirror editing and moves the mirror line. The state is kept in static fields so a new
/// instance can restore it after the cursor first locks.
/// </summary>
internal sealed class MirrorModeInput : BaseCubeComponent, IDependencyAware, IInputComponent, IComponent
{
    private static bool savedMirrored;
    private static int savedLineOffset;
    private bool mirrored;
    private bool cursorLocked;
    private bool restored;
    private int lineOffset;
    private Action<bool> mirrorChanged;
    private Action<int, int> lineChanged;
    private ICursorMode cursorMode;
    private IWorldGrid grid;

    public MirrorModeInput()
    {
        this.cursorLocked = true;
        // The no-op starting delegates let these events be invoked without a null check.
        this.mirrorChanged = new Action<bool>(MirrorModeInput.IgnoreMirrorChange);
        this.lineChanged = new Action<int, int>(delegate(int column, int side)
        {
        });
    }

    static MirrorModeInput()
    {
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddMirrorListener(Action<bool> listener)
    {
        this.mirrorChanged = (Action<bool>)Delegate.Combine(this.mirrorChanged, listener);
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveMirrorListener(Action<bool> listener)
    {
        this.mirrorChanged = (Action<bool>)Delegate.Remove(this.mirrorChanged, listener);
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddLineListener(Action<int, int> listener)
    {
        this.lineChanged = (Action<int, int>)Delegate.Combine(this.lineChanged, listener);
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveLineListener(Action<int, int> listener)
    {
        this.lineChanged = (Action<int, int>)Delegate.Remove(this.lineChanged, listener);
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        this.CursorMode.OnSwitch += new Action<Mode>(this.OnCursorModeSwitched);
        this.restored = false;
    }

    [Inject]
    public ICursorMode CursorMode
    {
        private get
        {
            return this.cursorMode;
        }
        set
        {
            this.cursorMode = value;
        }
    }

    [Inject]
    public IWorldGrid Grid
    {
        private get
        {
            return this.grid;
        }
        set
        {
            this.grid = value;
        }
    }

    public bool IsMirrored()
    {
        return this.mirrored;
    }

    private void OnCursorModeSwitched(Mode mode)
    {
        this.cursorLocked = (mode == Mode.Lock);
        // Listeners see mirroring as off while the cursor is unlocked, even if the mirrored field
        // is true.
        this.mirrorChanged(this.mirrored && this.cursorLocked);
        // Restoration runs once, on the first lock. ToggleMirror needs cursorLocked to be set,
        // which is why it is set above.
        if (this.cursorLocked && !this.restored)
        {
            if (MirrorModeInput.savedMirrored)
            {
                this.ToggleMirror();
            }
            if (MirrorModeInput.savedLineOffset != 0)
            {
                // The saved offset is applied in a single step and clamped to the current grid.
                this.MoveMirrorLine(MirrorModeInput.savedLineOffset);
            }
            this.restored = true;
        }
    }

    public void HandleEditingInput(InputEditingData input)
    {
        if (this.cursorLocked && input[EditingInputAxis.MIRROR_MODE] == 1f)
        {
            this.ToggleMirror();
        }
        if (this.mirrored)
        {
            if (input[EditingInputAxis.MOVE_MIRROR_LINE] > 0.5f)
            {
                this.MoveMirrorLine(1);
            }
            else if (input[EditingInputAxis.MOVE_MIRROR_LINE] < -0.5f)
            {
                this.MoveMirrorLine(-1);
            }
        }
    }

    private void ToggleMirror()
    {
        if (this.cursorLocked)
        {
            Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect), Fabric.EventAction.PlaySound);
            this.mirrored = !this.mirrored;
            this.mirrorChanged(this.mirrored && this.cursorLocked);
            MirrorModeInput.savedMirrored = this.mirrored;
        }
    }

    private void MoveMirrorLine(int step)
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonHover), Fabric.EventAction.PlaySound);
        this.lineOffset += step;
        // Example: with a chunk x of 5, the offset is kept within -4 to 4.
        this.lineOffset = Mathf.Clamp(this.lineOffset, -this.Grid.GetCurrentChunk().x + 1, this.Grid.GetCurrentChunk().x - 1);
        int column;
        int side;
        this.SplitLineOffset(this.lineOffset, out column, out side);
        this.lineChanged(column, side);
        MirrorModeInput.savedLineOffset = this.lineOffset;
    }

    public void GetMirrorLine(out int column, out int side)
    {
        this.SplitLineOffset(this.lineOffset, out column, out side);
    }

    /// <summary>
    /// The offset counts half-columns, so an odd offset places the line on a column edge. Example:
    /// 3 gives column 1 and side 1, and -3 gives column -1 and side -1. The method reads the
    /// lineOffset field, not its offset parameter.
    /// </summary>
    private void SplitLineOffset(int offset, out int column, out int side)
    {
        side = 0;
        if ((this.lineOffset & 1) == 1)
        {
            int num;
            if (this.lineOffset > 0)
            {
                num = 1;
            }
            else
            {
                num = -1;
            }
            side = num;
        }
        column = this.lineOffset / 2;
    }

    private static void IgnoreMirrorChange(bool value)
    {
    }
}
