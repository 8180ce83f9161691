/*
 * Computes accuracy penalties each frame for the local player's weapons in the currently selected
 * subcategory. Add stores each owned WeaponAccuracyNode, except TeslaRam weapons, by subcategory
 * and node ID, and keeps the owned machine's input. A weapon-switch event, or adding or removing a
 * node of the active subcategory, rebuilds the list of active nodes. Tick updates each active
 * node's smoothed velocity, then its repeat-fire and movement modifiers (each held in 0..1). It
 * combines them into totalAccuracy in degrees and a normalized crosshairAccuracyModifier. The
 * firing flags and machine input are shared by all nodes.
 */
using System;
using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class WeaponAccuracyEngine : INodeEngine<INode>, IDependencyAware, IWaitForFrameworkDestruction, IEngine, INodeEngine, ITickable
{
	void IDependencyAware.OnDependenciesInjected()
	{
		this.WeaponEvents.AddWeaponSwitchListener(new Action<int, WeaponSubCategory>(this.SelectSubCategory));
	}

	[Inject]
	internal AudioService WeaponEvents { get; set; }

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		// A new delegate for the same method and instance compares equal, so this removes the
		// listener added at injection.
		this.WeaponEvents.RemoveWeaponSwitchListener(new Action<int, WeaponSubCategory>(this.SelectSubCategory));
	}

	void ITickable.Tick(float deltaTime)
	{
		for (int i = 0; i < this.activeNodes.Count; i++)
		{
			WeaponAccuracyNode weaponAccuracyNode = this.activeNodes[i];
			IWeaponAccuracyStatsComponent weaponAccuracyStats = weaponAccuracyNode.weaponAccuracyStats;
			IWeaponAccuracyModifierComponent weaponAccuracyModifier = weaponAccuracyNode.weaponAccuracyModifier;
			// Velocity must be updated first, because UpdateMovement reads the smoothed value it
			// stores.
			this.UpdateVelocity(weaponAccuracyNode.weaponMovement, weaponAccuracyNode.transformComponent.Transform);
			this.UpdateRepeatFire(weaponAccuracyStats, weaponAccuracyModifier, weaponAccuracyNode.shootingComponent);
			this.UpdateMovement(weaponAccuracyStats, weaponAccuracyModifier, weaponAccuracyNode.weaponMovement.velocity, weaponAccuracyNode.aimingComponent.sqrRotationVelocity, weaponAccuracyNode.aimingComponent.changingAimQuickly);
			// Each modifier scales its maximum penalty. For example, base 1°, movement 4° at 0.5
			// and repeat fire 6° at 1 give 1 + 2 + 6 = 9°.
			weaponAccuracyModifier.totalAccuracy = weaponAccuracyStats.baseInAccuracyDegrees + weaponAccuracyModifier.movementAccuracyModifier * weaponAccuracyStats.movementInAccuracyDegrees + weaponAccuracyModifier.repeatFiringModifier * weaponAccuracyStats.repeatFireInAccuracyTotalDegrees;
			weaponAccuracyModifier.crosshairAccuracyModifier = this.GetCrosshairAccuracy(weaponAccuracyStats, weaponAccuracyModifier);
		}
	}

	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(WeaponAccuracyNode),
			typeof(MachineInputNode)
		};
	}

	public void Add(INode node)
	{
		if (node is WeaponAccuracyNode)
		{
			WeaponAccuracyNode weaponAccuracyNode = node as WeaponAccuracyNode;
			// Such nodes are never stored. Removing one later deletes nothing but can still
			// rebuild the active list if its subcategory already has a dictionary.
			if (!weaponAccuracyNode.ownerComponent.weaponOwnedByMe || weaponAccuracyNode.weaponCategory.weaponCategory == WeaponCategory.TeslaRam)
			{
				return;
			}
			WeaponSubCategory weaponSubCategory = weaponAccuracyNode.weaponSubCategory.weaponSubCategory;
			Dictionary<int, WeaponAccuracyNode> dictionary;
			Dictionary<int, WeaponAccuracyNode> dictionary2;
			if (!this.nodesBySubCategory.TryGetValue(weaponSubCategory, out dictionary))
			{
				dictionary2 = new Dictionary<int, WeaponAccuracyNode>(16);
				this.nodesBySubCategory[weaponSubCategory] = dictionary2;
				dictionary = dictionary2;
			}
			// Dictionary.Add throws ArgumentException if the same node ID is added twice.
			dictionary.Add(weaponAccuracyNode.ID, weaponAccuracyNode);
			// Rebuilding here lets a node added to the active subcategory be ticked from the next
			// frame.
			if (this.activeSubCategory == weaponSubCategory)
			{
				this.SelectSubCategory(weaponAccuracyNode.ownerComponent.machineId, this.activeSubCategory);
			}
		}
		else if (node is MachineInputNode)
		{
			MachineInputNode machineInputNode = node as MachineInputNode;
			if (machineInputNode.machineOwner.isOwnedByMe)
			{
				// Only the owned machine's input is kept, and a later owned machine replaces it.
				this.machineInput = machineInputNode.machineInput;
			}
		}
	}

	public void Remove(INode node)
	{
		if (node is WeaponAccuracyNode)
		{
			WeaponAccuracyNode weaponAccuracyNode = node as WeaponAccuracyNode;
			WeaponSubCategory weaponSubCategory = weaponAccuracyNode.weaponSubCategory.weaponSubCategory;
			Dictionary<int, WeaponAccuracyNode> dictionary;
			if (this.nodesBySubCategory.TryGetValue(weaponSubCategory, out dictionary))
			{
				dictionary.Remove(weaponAccuracyNode.ID);
				if (dictionary.Count == 0)
				{
					// Dropping the empty dictionary makes ContainsKey false, so a later selection
					// of this subcategory yields an empty active list.
					this.nodesBySubCategory.Remove(weaponSubCategory);
				}
				if (this.activeSubCategory == weaponSubCategory)
				{
					this.SelectSubCategory(this.activeSubCategory);
				}
			}
		}
		else if (node is MachineInputNode)
		{
			MachineInputNode machineInputNode = node as MachineInputNode;
			if (machineInputNode.machineOwner.isOwnedByMe)
			{
				this.machineInput = null;
			}
		}
	}

	/// <summary>
	/// Returns the average of the two modifiers weighted by each source's share of the maximum
	/// degrees, so the result stays in 0..1 when both modifiers do. For example, movement 4° and
	/// repeat fire 6° with modifiers 0.5 and 1 give 0.5 × 0.4 + 1 × 0.6 = 0.8. If both maxima are
	/// zero or less, it returns 0 before any division.
	/// </summary>
	private float GetCrosshairAccuracy(IWeaponAccuracyStatsComponent stats, IWeaponAccuracyModifierComponent modifier)
	{
		float totalDegrees = stats.movementInAccuracyDegrees + stats.repeatFireInAccuracyTotalDegrees;
		if (totalDegrees <= 0f)
		{
			return 0f;
		}
		float accuracy = 0f;
		accuracy += modifier.repeatFiringModifier * (stats.repeatFireInAccuracyTotalDegrees / totalDegrees);
		return accuracy + modifier.movementAccuracyModifier * (stats.movementInAccuracyDegrees / totalDegrees);
	}

	/// <summary>
	/// Clears and refills the active list from the stored nodes of that subcategory, which leaves
	/// it empty if none are stored.
	/// </summary>
	private void SelectSubCategory(WeaponSubCategory subCategory)
	{
		this.activeSubCategory = subCategory;
		this.activeNodes.Clear();
		if (this.nodesBySubCategory.ContainsKey(subCategory))
		{
			using (Dictionary<int, WeaponAccuracyNode>.Enumerator enumerator = this.nodesBySubCategory[subCategory].GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, WeaponAccuracyNode> keyValuePair = enumerator.Current;
					this.activeNodes.Add(keyValuePair.Value);
				}
			}
		}
	}

	/// <summary>
	/// This overload has the weapon-switch event's signature, so it serves as that listener and is
	/// also called by Add.
	/// </summary>
	private void SelectSubCategory(int machineId, WeaponSubCategory subCategory)
	{
		this.activeSubCategory = subCategory;
		this.activeNodes.Clear();
		if (this.nodesBySubCategory.ContainsKey(subCategory))
		{
			using (Dictionary<int, WeaponAccuracyNode>.Enumerator enumerator = this.nodesBySubCategory[subCategory].GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, WeaponAccuracyNode> keyValuePair = enumerator.Current;
					this.activeNodes.Add(keyValuePair.Value);
				}
			}
		}
	}

	private void UpdateRepeatFire(IWeaponAccuracyStatsComponent stats, IWeaponAccuracyModifierComponent modifier, IShootingComponent shooting)
	{
		// Reads the shared machineInput, so an owned MachineInputNode must be present whenever
		// nodes are active.
		this.isFiring = (this.machineInput.fire1 > 0f);
		float timeSinceFire = Time.time - shooting.lastFireTime;
		// While firing, or within accuracyDecayTime of the last shot, the modifier rises by
		// deltaTime / repeatFireInAccuracyDecayTime. With a 0.5 s decay time it goes from 0 to 1
		// in half a second.
		if (this.isFiring || timeSinceFire < stats.accuracyDecayTime)
		{
			if (modifier.repeatFiringModifier < 1f && stats.repeatFireInAccuracyDecayTime > 0f)
			{
				modifier.repeatFiringModifier = Mathf.Clamp01(modifier.repeatFiringModifier + Time.deltaTime / stats.repeatFireInAccuracyDecayTime);
			}
		}
		else if (Time.time - this.firingStartTime > stats.accuracyNonRecoverTime && modifier.repeatFiringModifier > 0f && stats.repeatFireInAccuracyRecoveryTime > 0f)
		{
			// Recovery starts only once accuracyNonRecoverTime has passed since the latest burst
			// began. It then falls at the rate set by repeatFireInAccuracyRecoveryTime.
			modifier.repeatFiringModifier = Mathf.Clamp01(modifier.repeatFiringModifier - Time.deltaTime / stats.repeatFireInAccuracyRecoveryTime);
		}
		if (shooting.justFired && stats.repeatFireInAccuracyTotalDegrees > 0f)
		{
			// Each shot adds a fixed kick on top of the gradual rise. For example, 1.5° out of a
			// 6° total adds 0.25, clamped to 1.
			modifier.repeatFiringModifier = Mathf.Clamp01(modifier.repeatFiringModifier + stats.fireInstantAccuracyDecayDegrees / stats.repeatFireInAccuracyTotalDegrees);
		}
		if (this.isFiring)
		{
			// firingStartTime records the first tick of a press and stays fixed until the fire
			// input is released, which resets firingStarted.
			if (!this.firingStarted)
			{
				this.firingStartTime = Time.time;
				this.firingStarted = true;
			}
		}
		else
		{
			this.firingStarted = false;
		}
	}

	/// <summary>
	/// decay keeps the largest per-frame increase among the speed and rotation rules that apply. If
	/// none applies, the modifier falls by deltaTime / movementInAccuracyRecoveryTime. If that
	/// recovery time is zero or less, it drops straight to 0.
	/// </summary>
	private void UpdateMovement(IWeaponAccuracyStatsComponent stats, IWeaponAccuracyModifierComponent modifier, Vector3 velocity, float sqrRotationVelocity, bool changingAimQuickly)
	{
		float sqrSpeed = velocity.sqrMagnitude;
		float decay = 0f;
		bool decaying = false;
		// Squared speeds are compared, which avoids a square root on the fast path.
		if (sqrSpeed > stats.movementMaxThresholdSpeed * stats.movementMaxThresholdSpeed)
		{
			if (stats.movementInAccuracyDecayTime > 0f)
			{
				decay = Mathf.Max(decay, Time.deltaTime / stats.movementInAccuracyDecayTime);
				decaying = true;
			}
			else
			{
				decay = 0f;
				decaying = false;
			}
		}
		else if (sqrSpeed > stats.movementMinThresholdSpeed * stats.movementMinThresholdSpeed && stats.movementInAccuracyDecayTime > 0f)
		{
			float speed = velocity.magnitude;
			// Between the thresholds, the target grows with speed. For example, min 2, max 10 and
			// speed 6 give 0.5. The modifier rises while it is below that target and otherwise
			// recovers, so it can pass the target by one step.
			float target = (speed - stats.movementMinThresholdSpeed) / (stats.movementMaxThresholdSpeed - stats.movementMinThresholdSpeed);
			if (modifier.movementAccuracyModifier < target)
			{
				decay = Mathf.Max(decay, Time.deltaTime / stats.movementInAccuracyDecayTime);
				decaying = true;
			}
			else
			{
				decay = 0f;
				decaying = false;
			}
		}
		// Rotation rules are checked separately and can still raise the modifier after the speed
		// rules chose recovery. Quick aim changes take precedence over the slow-rotation
		// threshold.
		if (changingAimQuickly)
		{
			if (stats.quickRotationInAccuracyDecayTime > 0f)
			{
				decay = Mathf.Max(decay, Time.deltaTime / stats.quickRotationInAccuracyDecayTime);
				decaying = true;
			}
		}
		else if (sqrRotationVelocity > stats.gunRotationThresholdSlow * stats.gunRotationThresholdSlow && stats.slowRotationInAccuracyDecayTime > 0f)
		{
			decay = Mathf.Max(decay, Time.deltaTime / stats.slowRotationInAccuracyDecayTime);
			decaying = true;
		}
		if (decaying)
		{
			modifier.movementAccuracyModifier = Mathf.Clamp01(modifier.movementAccuracyModifier + decay);
		}
		else if (stats.movementInAccuracyRecoveryTime > 0f)
		{
			modifier.movementAccuracyModifier = Mathf.Clamp01(modifier.movementAccuracyModifier - Time.deltaTime / stats.movementInAccuracyRecoveryTime);
		}
		else
		{
			modifier.movementAccuracyModifier = 0f;
		}
	}

	private void UpdateVelocity(IWeaponMovementComponent movement, UnityEngine.Transform transform)
	{
		float inverseDeltaTime = 1f / Time.deltaTime;
		Vector3 positionDelta = transform.position - movement.lastPosition;
		movement.lastPosition = transform.position;
		Vector3 currentVelocity = positionDelta * inverseDeltaTime;
		// Each frame's velocity is averaged half-and-half with the previous smoothed value. A
		// previous 4 and a current 8 give 6.
		movement.velocity = movement.velocity * 0.5f + currentVelocity * 0.5f;
		Vector3 rotationDelta = transform.rotation.eulerAngles - movement.lastRotation;
		movement.lastRotation = transform.rotation.eulerAngles;
		for (int i = 0; i < 3; i++)
		{
			// Euler angles wrap at 360, so a step from 350° to 10° gives -340, which is corrected
			// to +20.
			if (Mathf.Abs(rotationDelta[i]) > 180f)
			{
				rotationDelta[i] -= 360f * Mathf.Sign(rotationDelta[i]);
			}
		}
		Vector3 currentRotationVelocity = rotationDelta * inverseDeltaTime;
		movement.rotationVelocity = movement.rotationVelocity * 0.5f + currentRotationVelocity * 0.5f;
	}

	/// <summary>
	/// Maps each subcategory to its nodes keyed by node ID. A subcategory is removed once its last
	/// node goes.
	/// </summary>
	private Dictionary<WeaponSubCategory, Dictionary<int, WeaponAccuracyNode>> nodesBySubCategory = new Dictionary<WeaponSubCategory, Dictionary<int, WeaponAccuracyNode>>(5);

	private FasterList<WeaponAccuracyNode> activeNodes = new FasterList<WeaponAccuracyNode>(16);

	private bool firingStarted;

	private float firingStartTime;

	private bool isFiring;

	/// <summary>
	/// Starts at the enum's default value, so nodes of that subcategory become active as they are
	/// added, before any switch event.
	/// </summary>
	private WeaponSubCategory activeSubCategory;

	/// <summary>
	/// Stays null until an owned MachineInputNode is added, and is cleared when that node is
	/// removed.
	/// </summary>
	private IMachineInputComponent machineInput;
}
