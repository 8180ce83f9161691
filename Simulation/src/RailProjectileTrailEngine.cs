/*
 * Animates the smoke trail of rail projectiles on every tick. For each registered node whose
 * transform is active in the hierarchy, it stretches the smoke along z to the distance travelled
 * from the start position and sets the tiling parameter from that distance. It also spins the
 * smoke around z, widens it and, once fading is allowed and the delay has passed, fades it in
 * steps. When the fade is complete, the node is deactivated and restored to its defaults. Fading
 * is switched on by the projectile's resetProjectile event, which also hides the mesh and glow and
 * lengthens the trail's time. Add subscribes to that event and Remove unsubscribes.
 */
using System;
using System.Collections.Generic;

using Simulation;

using Svelto.ES;
using Svelto.Ticker;

using UnityEngine;

internal sealed class RailProjectileTrailEngine : INodeEngine<INode>, IEngine, INodeEngine, ITickable, ITickableBase
{
	/// <summary>
	/// Keyed by node ID; Dictionary.Add throws when the same ID is added twice.
	/// </summary>
	Dictionary<int, RailProjectileTrailNode> _localNode = new Dictionary<int, RailProjectileTrailNode>();

	void ITickable.Tick(float dt)
	{
		Dictionary<int, RailProjectileTrailNode>.Enumerator enumerator = _localNode.GetEnumerator();
		while (enumerator.MoveNext()) {
			RailProjectileTrailNode railProjectileTrailNode = enumerator.Current.Value;
			// ResetProjectile deactivates the game object, so a finished trail is skipped here
			// until something reactivates it.
			if (railProjectileTrailNode == null || !railProjectileTrailNode.transformComponent.Transform.gameObject.activeInHierarchy)
				continue;
			Update_scales(railProjectileTrailNode);
			Update_ScaleLocation(railProjectileTrailNode);
			Update_rotations(railProjectileTrailNode, dt);
			UpdateSmokeDiameter(railProjectileTrailNode, dt);
			UpdateAlpha(railProjectileTrailNode, dt);
		}
	}

	public Type[] AcceptedNodes()
	{
		return (new Type[1] { typeof(RailProjectileTrailNode) });
	}

	public void Add(INode obj)
	{
		if (obj is RailProjectileTrailNode) {
			RailProjectileTrailNode obj2 = obj as RailProjectileTrailNode;
			_localNode.Add(obj2.ID, obj2);
			obj2.projectileAliveComponent.resetProjectile.observers += OnResetProjectile;
		}
	}

	public void Remove(INode obj)
	{
		if (obj is RailProjectileTrailNode) {
			RailProjectileTrailNode obj2 = obj as RailProjectileTrailNode;
			_localNode.Remove(obj2.ID);
			obj2.projectileAliveComponent.resetProjectile.observers -= OnResetProjectile;
		}
	}

	void Update_scales(RailProjectileTrailNode node)
	{
		IRailProjectileTrailComponent trailEffects = node.trailEffects;
		IProjectileMovementStatsComponent movementComponent = node.movementComponent;
		Transform t = node.transformComponent.Transform;
		Vector3 startPosition = movementComponent.startPosition;
		Vector3 position = t.position;
		// The smoke's z scale equals the distance travelled; for example, a start at (0,0,0) and a
		// current position of (0,0,12) give a z of 12.
		float num = Vector3.Distance(startPosition, position);
		Vector3 localScale = trailEffects.smoke.localScale;
		localScale.z = num;
		trailEffects.smoke.localScale = localScale;
	}

	void Update_rotations(RailProjectileTrailNode node, float dt)
	{
		Transform smoke = node.trailEffects.smoke;
		Quaternion localRotation = smoke.localRotation;
		Vector3 eulerAngles = localRotation.eulerAngles;
		eulerAngles.z += node.trailEffects.smokeRotateRate * dt;
		localRotation.eulerAngles = eulerAngles;
		smoke.localRotation = localRotation;
	}

	void UpdateSmokeDiameter(RailProjectileTrailNode node, float dt)
	{
		IRailProjectileTrailComponent trailEffects = node.trailEffects;
		Vector3 localScale = trailEffects.smoke.localScale;
		// Diameter grows linearly with no upper bound. A rate of 2 and a dt of 0.05 add 0.1 to
		// both x and y per tick.
		localScale.x += node.trailEffects.smokeDiameterScaleRate * dt;
		localScale.y += node.trailEffects.smokeDiameterScaleRate * dt;
		trailEffects.smoke.localScale = localScale;
	}

	void Update_ScaleLocation(RailProjectileTrailNode node)
	{
		IRailProjectileTrailComponent trailEffects = node.trailEffects;
		IProjectileMovementStatsComponent movementComponent = node.movementComponent;
		Transform t = node.transformComponent.Transform;
		Vector3 startPosition = movementComponent.startPosition;
		Vector3 position = t.position;
		float num = Vector3.Distance(startPosition, position);
		// Written as distance times tilingScale; for example, 12 units at 0.5 give 6.
		trailEffects.smokeMaterial.SetFloat("_TriplanarCoords", num * trailEffects.tilingScale);
	}

	void UpdateAlpha(RailProjectileTrailNode node, float dt)
	{
		IRailProjectileTrailComponent trailEffects = node.trailEffects;
		float num = Time.time - node.projectileTimeComponent.startTime;
		// Elapsed time is measured from the projectile's start time, and nothing fades before
		// smokeFadeDelay or before AllowProjectileTrailFade has run.
		if (trailEffects.allowFadeSmoke && num > trailEffects.smokeFadeDelay) {
			if (trailEffects.currentSmokeFadeAmount < 1f) {
				IProjectileMovementStatsComponent movementComponent = node.movementComponent;
				Transform t = node.transformComponent.Transform;
				Vector3 startPosition = movementComponent.startPosition;
				Vector3 position = t.position;
				float num2 = Vector3.Distance(startPosition, position);
				// The step is normalised by trail length, so longer trails fade more slowly. With
				// 30 units/s, dt 0.02 and length 12, each tick adds 0.05, so reaching 1 takes
				// about 20 ticks. A length of 0 gives infinity, which is clamped to 1.
				float num3 = (trailEffects.smokeFadeUnitsPerSecond * dt) / num2;
				trailEffects.currentSmokeFadeAmount += num3;
				if (trailEffects.currentSmokeFadeAmount > 1f) {
					trailEffects.currentSmokeFadeAmount = 1f;
				}
				trailEffects.smokeMaterial.SetFloat("_TintColor", trailEffects.currentSmokeFadeAmount);
			}
			else {
				// Reset runs on the tick after the amount reaches 1, not in the tick that reaches
				// it.
				ResetProjectile(node);
			}
		}
	}

	void OnResetProjectile(IProjectileAliveComponent projectileAliveComponent, int ID)
	{
		// The indexer throws KeyNotFoundException if the ID was never added or has already been
		// removed.
		RailProjectileTrailNode node = _localNode[ID];
		AllowProjectileTrailFade(node);
	}

	void ResetProjectile(RailProjectileTrailNode node)
	{
		// Restores every value that the tick and fade steps change. Only the z angle is zeroed; x
		// and y rotation are left as they are.
		node.transformComponent.Transform.gameObject.SetActive(false);
		node.trailEffects.projectileMesh.SetActive(true);
		node.trailEffects.projectileGlow.SetActive(true);
		node.trailEffects.allowFadeSmoke = false;
		node.trailEffects.currentSmokeFadeAmount = 0f;
		node.trailEffects.smokeMaterial.SetFloat("_TintColor", 0f);
		node.trailEffects.smokeMaterial.SetFloat("_TriplanarCoords", 0f);
		node.trailEffects.currentSmokeFadeAmount = 0f;
		node.trailEffects.smoke.localScale = node.trailEffects.originalSmokeScale;
		Quaternion localRotation = node.trailEffects.smoke.localRotation;
		Vector3 eulerAngles = localRotation.eulerAngles;
		eulerAngles.z = 0f;
		localRotation.eulerAngles = eulerAngles;
		node.trailEffects.smoke.localRotation = localRotation;
		node.trailEffects.projectileTrail.time = node.trailEffects.originalBeamCollapseTime;
	}

	void AllowProjectileTrailFade(RailProjectileTrailNode node)
	{
		IRailProjectileTrailComponent trailEffects = node.trailEffects;
		trailEffects.projectileMesh.SetActive(false);
		trailEffects.projectileGlow.SetActive(false);
		trailEffects.allowFadeSmoke = true;
		// The trail's time becomes the original collapse time times the multiplier;
		// ResetProjectile restores the original.
		trailEffects.projectileTrail.time = trailEffects.originalBeamCollapseTime * trailEffects.beamCollapseTimeMultiplier;
	}
}
