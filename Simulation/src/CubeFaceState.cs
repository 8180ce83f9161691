using UnityEngine;

/// <summary>
/// Per-face state for a cube. The vectors start at zero.
/// </summary>
internal sealed class CubeFaceState
{
    public bool isActive;
    public bool isSelected;
    public CubeFace face;
    public bool isLocked;
    public Vector3 localPosition = Vector3.zero;
    public Vector3 localNormal = Vector3.zero;
    public Vector3 localScale = Vector3.zero;
    public Vector3 localOffset = Vector3.zero;
}
