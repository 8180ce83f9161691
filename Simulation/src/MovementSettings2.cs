/*
 * A plain settings object whose public fields carry default movement values that callers can
 * overwrite.
 */
using UnityEngine;

internal sealed class MovementSettings2
{
    public float Speed = 100f;
	
	public bool IsEnabled = true;
	
	public float MinDistance = 20f;
	
	public float MaxAngle = 180f;
	
	public float Cooldown = 4f;
}
