/*
 * Mutable record of one target's id, grid and world positions, state flags, type and a duration.
 * Set overwrites every field in one call, so a single instance can be refilled.
 */
using UnityEngine;


internal sealed class TargetSnapshot
{
    public int targetId;
    public Byte3 position;
    public Vector3 worldPosition;
    public bool isActive;
    public bool isVisible;
    public bool isHighlighted;
    public bool isLockedOn;
    public bool isFriendly;
    public bool isFocused;
    public TargetType targetType;
    public float duration;

    public TargetSnapshot()
    {
    }

    /// <summary>
    /// Assigns each argument to the field of the same name; nothing is validated or derived.
    /// </summary>
    public void Set(int targetId, Byte3 position, Vector3 worldPosition, bool isActive, bool isVisible, bool isHighlighted, bool isLockedOn, bool isFriendly, bool isFocused, TargetType targetType, float duration)
    {
        this.targetId = targetId;
        this.position = position;
        this.worldPosition = worldPosition;
        this.isActive = isActive;
        this.isVisible = isVisible;
        this.isHighlighted = isHighlighted;
        this.isLockedOn = isLockedOn;
        this.isFriendly = isFriendly;
        this.isFocused = isFocused;
        this.targetType = targetType;
        this.duration = duration;
    }
}
