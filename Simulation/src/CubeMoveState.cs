using UnityEngine;

internal sealed class CubeMoveState
{
    public bool IsMoving;
    public float Speed;
    public Vector3 TargetPosition = Vector3.zero;
    public float Spacing = 3f;
    public Vector3 StartPosition;
    public float Acceleration;
    public float Drag;
    public bool IsRotating;
    public bool IsLocked;
    public Vector3 OriginPosition = Vector3.zero;
    public Vector3 Velocity = Vector3.zero;
    public Vector3 Offset = Vector3.zero;
    public Vector3 Pivot = Vector3.zero;
    public Vector3 LastPosition;
    public float DistanceLimit = float.MaxValue;
    public bool IsHighlighted;
    public bool IsSelected;
    public bool IsVisible;
    public bool IsDetached;
    public bool IsAttached;
    public bool IsFlipped;
    CubeFace _face;
    bool _held;
    public bool IsDirty;
    float _heldSince;
    float _holdDuration;
    bool _onAxis;

    /// <summary>
    /// The origin position is read once here; later moves of the transform are not tracked.
    /// </summary>
    public CubeMoveState(Transform origin, float holdDuration)
    {
        OriginPosition = origin.position;
        _holdDuration = holdDuration;
    }

    public bool GetOnAxis() { return _onAxis; }
    void SetOnAxis(bool onAxis) { _onAxis = onAxis; }

    public CubeFace GetFace() { return _face; }
    public void SetFace(CubeFace face)
    {
        _face = face;
        // The on-axis flag is derived only from the face, so it is true for front and back faces
        // only and has no setter of its own.
        SetOnAxis(_face == CubeFace.Front || _face == CubeFace.Back);
    }

    public bool GetHeld() { return _held; }
    public void SetHeld(bool held)
    {
        // The start time resets only on a false-to-true change, so repeated SetHeld(true) calls do
        // not restart the timer.
        if (held && !_held)
        {
            _heldSince = Time.time;
        }
        _held = held;
    }

    public bool GetDirty() { return IsDirty; }
    public void SetDirty(bool dirty) { IsDirty = dirty; }

    /// <summary>
    /// Uses a strict comparison: holding exactly the duration is not yet long enough.
    /// </summary>
    public bool IsHeldLongEnough() { return _held && Time.time - _heldSince > _holdDuration; }
}
