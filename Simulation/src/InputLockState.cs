/// <summary>
/// Holds per-block state flags. isSuspended starts as true, so a block is neither solid nor damaged
/// until SetState clears it.
/// </summary>
sealed class InputLockState : IBlockFlags
{
    bool     isActive;
    public bool isBlocked;
    bool     visible;
    bool     storePressed;
    bool     powered;
    bool     occupied;
    Int3     cellPosition;
    bool     solidState;
    bool     cursorLocked;
    bool     highlighted;
    bool     isSuspended = true;

    /// <summary>
    /// Solid requires active, not blocked, not suspended, no cursor lock and solidState false,
    /// because IsBlocked returns solidState.
    /// </summary>
    public bool IsSolid()
    {
        return isActive && !isBlocked && !isSuspended && !IsCursorLocked() && !IsBlocked();
    }

    public bool IsVisible()
    {
        return visible;
    }

    /// <summary>
    /// Damaged means not store-pressed, not blocked and not suspended.
    /// </summary>
    public bool IsDamaged()
    {
        return !IsStorePressed() && !isBlocked && !isSuspended;
    }

    public bool IsStorePressed()
    {
        return storePressed;
    }

    public void StorePressed(bool pressed)
    {
        storePressed = pressed;
    }

    public bool IsPowered()
    {
        return powered;
    }

    void SetPowered(bool value)
    {
        powered = value;
    }

    public bool IsOccupied()
    {
        return occupied;
    }

    void SetOccupied(bool value)
    {
        occupied = value;
    }

    public Int3 GetCellPosition()
    {
        return cellPosition;
    }

    void AssignCellPosition(Int3 position)
    {
        cellPosition = position;
    }

    public bool IsBlocked()
    {
        return solidState;
    }

    public void SetSolid(bool value)
    {
        solidState = value;
    }

    public bool IsCursorLocked()
    {
        return cursorLocked;
    }

    public void SetCursorLocked(bool locked)
    {
        cursorLocked = locked;
    }

    public bool IsHighlighted()
    {
        return highlighted;
    }

    /// <summary>
    /// This setter writes highlighted, not visible; visible is set only through ApplyStateFlags.
    /// </summary>
    public void SetVisible(bool value)
    {
        highlighted = value;
    }

    public void ApplyStateFlags(bool active, bool isOccupied, bool isPowered, bool isVisible)
    {
        isActive = active;
        SetOccupied(isOccupied);
        SetPowered(isPowered);
        visible = isVisible;
    }

    public void SetState(bool blocked, bool pressed, bool suspended)
    {
        isBlocked = blocked;
        StorePressed(pressed);
        isSuspended = suspended;
    }

    public void SetCellPosition(Int3 position)
    {
        AssignCellPosition(position);
    }
}
