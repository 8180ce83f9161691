using UnityEngine;

/// <summary>
/// Placement data holding a target object, the owning cube and a position stored as three bytes.
/// </summary>
internal sealed class PlacementInfo
{
    private Byte3 mPosition;
    private GameObject mTarget;
    private Cube mOwner;
    private bool mIsActive;

    public PlacementInfo(GameObject target, Cube owner, Byte3 position, bool isActive)
    {
        SetTarget(target);
        mPosition = position;
        SetActive(isActive);
        SetOwner(owner);
    }

    public GameObject GetTarget()
    {
        return mTarget;
    }

    private void SetTarget(GameObject value)
    {
        mTarget = value;
    }

    public Byte3 GetPosition()
    {
        return mPosition;
    }

    public Cube GetOwner()
    {
        return mOwner;
    }

    private void SetOwner(Cube value)
    {
        mOwner = value;
    }

    public bool IsActive()
    {
        return mIsActive;
    }

    private void SetActive(bool value)
    {
        mIsActive = value;
    }

    /// <summary>
    /// The coordinates come from Byte3 components and are widened to int.
    /// </summary>
    public int GetX()
    {
        return GetPosition().x;
    }

    public int GetY()
    {
        return GetPosition().y;
    }

    public int GetZ()
    {
        return GetPosition().z;
    }

    /// <summary>
    /// Unity overloads !=, so a destroyed target also counts as null here.
    /// </summary>
    public bool HasActiveTarget()
    {
        return GetTarget() != null && IsActive();
    }
}
