using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.Ticker;

/// <summary>
/// The paint tool's mouse in build mode: a left click on the cube under the crosshair floods the robot
/// with the brush's colour from that cube, and a click while the fill spreads undoes it. The fill steps
/// on every tick while it runs.
/// </summary>
internal sealed class PaintFillInput : MouseInputListener, IInputComponent, IComponent, ITickable
{
    [Inject]
    internal PaintFillController PaintFill { private get; set; }

    [Inject]
    internal EditingToolState ToolState { private get; set; }

    [Inject]
    internal RaycastResultStore RaycastResult { private get; set; }

    [Inject]
    internal ICubeHolder CubeHolder { private get; set; }

    [Inject]
    internal GuiScreenManager ScreenManager { private get; set; }

    public void HandleMouseInput(InputMouseData data)
    {
        if (data.state != MouseButtonState.CLICK || data.button != MouseButton.LEFT || PaintFill.IsUndoing())
            return;

        if (PaintFill.IsBusy())
        {
            PaintFill.BeginUndo();
            return;
        }

        if (ScreenManager.GetActiveScreen() != GuiScreens.BuildMode || ToolState.GetCurrentTool() != EditingToolState.EditingTool.PaintApplicator)
            return;

        Cube target = RaycastResult.GetHitTarget();
        if (target != null)
            PaintFill.StartFill(target.gridPosition, CubeHolder.currentPaletteId, CubeHolder.currentColor);
    }

    public void Tick(float deltaTime)
    {
        if (PaintFill.IsBusy())
            PaintFill.Tick();
    }
}
