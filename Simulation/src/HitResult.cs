/*
 * Records one weapon hit: its point, normal, target kind and machine, and whether it struck the
 * shooter, an ally or its own base.
 */
using UnityEngine;

public struct HitResult
{
	public TargetType targetType;

	public int hitTargetMachineId;

	public Vector3 hitPoint;

	public Vector3 normal;

	public bool hitSelf;

	public bool hitOwnBase;

	public bool hitAlly;

	internal HitCollector.HitVoxel hitInfo;

	/// <summary>
	/// Marks an environment hit at the ray's end, with machine id -1.
	/// </summary>
	internal void SetFromRay(ref ShotRaycaster.RayData ray)
	{
		hitPoint = ray.origin + ray.direction * ray.distance;
		normal = -ray.direction;
		hitInfo = default(HitCollector.HitVoxel);
		hitSelf = false;
		hitOwnBase = false;
		hitTargetMachineId = -1;
		targetType = TargetType.Environment;
		hitAlly = false;
	}
}
