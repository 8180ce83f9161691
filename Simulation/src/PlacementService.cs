using System;
using Svelto.ES.Legacy;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The build mode's mouse with the cube tool: a left click places the selected cube against the face of the cube
/// under the crosshair, a right click deletes that cube. A placement is refused, and its listeners
/// told, when no cube of the type is left or the robot already has its most weapon categories.
/// Placed cubes are taken from the inventory and deleted ones go back.
/// </summary>
internal sealed class PlacementService : MouseInputListener, BaseCubeComponent, IInputComponent, IComponent
{
    [Inject]
    internal ICubeWorldInteractions CubeWorld { private get; set; }

    [Inject]
    internal RaycastResultStore RaycastResult { private get; set; }

    [Inject]
    internal ICubeHolder CubeHolder { private get; set; }

    [Inject]
    internal ICubeCatalog CubeCatalog { private get; set; }

    [Inject]
    internal CubeInventory Inventory { private get; set; }

    [Inject]
    internal WeaponCountTracker WeaponCounts { private get; set; }

    [Inject]
    internal InputLockState LockState { private get; set; }

    [Inject]
    internal GuiScreenManager ScreenManager { private get; set; }

    [Inject]
    internal EditingToolState ToolState { private get; set; }

    public void AddOnCubePlaceAttemptFailed(Action<CubeTypeID> listener)
    {
        _onPlaceAttemptFailed += listener;
    }

    public void RemoveOnCubePlaceAttemptFailed(Action<CubeTypeID> listener)
    {
        _onPlaceAttemptFailed -= listener;
    }

    public void AddAttemptedToPlaceCubePastCap(Action listener)
    {
        _onPlacePastCap += listener;
    }

    public void RemoveAttemptedToPlaceCubePastCap(Action listener)
    {
        _onPlacePastCap -= listener;
    }

    public void HandleMouseInput(InputMouseData data)
    {
        if (data.state != MouseButtonState.CLICK || ScreenManager.GetActiveScreen() != GuiScreens.BuildMode || ToolState.GetCurrentTool() != EditingToolState.EditingTool.CubeManipulator)
            return;

        Cube target = RaycastResult.GetHitTarget();
        if (target == null)
            return;

        if (data.button == MouseButton.LEFT)
            Place(target, RaycastResult.GetHitInfo());
        else if (data.button == MouseButton.RIGHT)
            Remove(target);
    }

    // The rotate key turns the cube to place to the next of the orientations.
    public void HandleEditingInput(InputEditingData input)
    {
        if (input[EditingInputAxis.ROTATE_CUBE] != 0 && ScreenManager.GetActiveScreen() == GuiScreens.BuildMode && ToolState.GetCurrentTool() == EditingToolState.EditingTool.CubeManipulator)
            CubeHolder.currentRotation = (CubeHolder.currentRotation + 1) % 24;
    }

    void Place(Cube target, RaycastHit hit)
    {
        CubeTypeID cubeType = CubeHolder.selectedCubeID;

        if (Inventory.GetCount(cubeType) == 0)
        {
            _onPlaceAttemptFailed(cubeType);
            return;
        }

        if (WeaponCounts.IsWeaponLimitReached(CubeCatalog.CubeTypeDataOf(cubeType).cubeData.weaponSubCategory))
        {
            _onPlacePastCap();
            return;
        }

        Byte3 location = target.gridPosition;
        Int3 face = new Int3(Mathf.RoundToInt(hit.normal.x), Mathf.RoundToInt(hit.normal.y), Mathf.RoundToInt(hit.normal.z));
        Vector3 rotation = OrientationCodec.GetOrientation(CubeHolder.currentRotation).eulerAngles;

        if (CubeWorld.PlaceCube(new Int3(location.x, location.y, location.z), face, rotation, cubeType, CubeHolder.currentPaletteId, LockState) != null)
            Inventory.AddCubes(cubeType, 1);
    }

    void Remove(Cube target)
    {
        Byte3 location = target.gridPosition;
        if (!CubeWorld.CanRemoveCube(new Int3(location.x, location.y, location.z), LockState))
            return;

        CubeWorld.RemoveCube(target);
        Inventory.RemoveCubes(target.GetPersistentCubeData().cubeType, 1);
    }

    Action<CubeTypeID> _onPlaceAttemptFailed = delegate { };
    Action _onPlacePastCap = delegate { };
}
