using System;

/// <summary>
/// The robot shop's event bus: a robot picked for the showroom, the shop shown and hidden, a load
/// cancelled, and the shop's items changed or removed. Each Notify/raise call tells the listeners
/// of its event.
/// </summary>
internal sealed class FrameTicker
{
    /// <summary>Adds a listener for the robot picked for the showroom.</summary>
    public void AddRobotSelectedListener(Action<ColorPaletteBundle> listener)
    {
        _robotSelected += listener;
    }

    /// <summary>Removes a showroom robot listener.</summary>
    public void RemoveRobotSelectedListener(Action<ColorPaletteBundle> listener)
    {
        _robotSelected -= listener;
    }

    /// <summary>Adds a listener for a robot removed from the shop.</summary>
    public void AddRobotRemovedListener(Action listener)
    {
        _itemRemoved += listener;
    }

    /// <summary>Removes a robot-removed listener.</summary>
    public void RemoveRobotRemovedListener(Action listener)
    {
        _itemRemoved -= listener;
    }

    /// <summary>Adds a listener for a cancelled load.</summary>
    public void AddLoadCancelledListener(Action listener)
    {
        _loadCancelled += listener;
    }

    /// <summary>Removes a cancelled-load listener.</summary>
    public void RemoveLoadCancelledListener(Action listener)
    {
        _loadCancelled -= listener;
    }

    /// <summary>The shop was shown: nothing in the code listens.</summary>
    public void NotifyShopShown()
    {
    }

    /// <summary>The shop was hidden: the items shown in it are dropped.</summary>
    public void NotifyShopHidden()
    {
        _itemModification();
    }

    /// <summary>A load was cancelled.</summary>
    public void NotifyLoadCancelled()
    {
        _loadCancelled();
    }

    public void OnSuccessfulRobotModification(Action listener)
    {
        _successfulModification += listener;
    }

    public void OnItemModification(Action listener)
    {
        _itemModification += listener;
    }

    public void OnPreviewRefreshRequested(Action listener)
    {
        _previewRefreshRequested += listener;
    }

    public void OnPreviewRobotAttached(Action<RobotCostInfo> listener)
    {
        _previewRobotAttached += listener;
    }

    public void NotifyItemModificationCompleted()
    {
        _successfulModification();
    }

    public void NotifyPreviewRobotAttached(byte[] robotData, byte[] colourData, string robotName, bool isPremium, uint shopItemId)
    {
        _robotSelected(new ColorPaletteBundle(robotData, colourData, robotName, isPremium, shopItemId));
    }

    /// <summary>A robot was removed from the shop: its listeners hear it and the previewed robot is refreshed.</summary>
    public void RobotShopItemRemoved()
    {
        _itemRemoved();
        _previewRefreshRequested();
    }

    Action<ColorPaletteBundle> _robotSelected = delegate { };
    Action _itemRemoved = delegate { };
    Action _loadCancelled = delegate { };
    Action _successfulModification = delegate { };
    Action _itemModification = delegate { };
    Action _previewRefreshRequested = delegate { };
    Action<RobotCostInfo> _previewRobotAttached = delegate { };
}
