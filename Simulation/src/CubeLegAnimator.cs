/*
 * Drives a two-group walking gait for a robot's legs. Each frame a shared timer picks which group
 * may lift, and each leg then starts, advances or finishes a step toward its target, or retracts
 * when not held. The leg audio helper is told about attach and detach events and receives the
 * whole leg list at the end of the frame. UpdateLegs is the per-frame entry point. The step timer
 * runs before the legs so that every leg sees the current interval and active group. Per-leg
 * progress lives in the leg's legGraphics flags (Up, Down, Front, Back) and in its Value/Scale
 * timing pair.
 */
using System.Collections.Generic;

using Simulation;

using UnityEngine;

internal sealed class CubeLegAnimator
{
	CubeLegAudio _legAudio;

	float _stepTimer;

	/// <summary>
	/// Alternates between 0 and 1; only legs whose legGraphics.Index equals it are allowed to lift.
	/// </summary>
	int _activeStepGroup;

	float _maxStepInterval = 0.4f;

	float _stepInterval = 0.4f;

	List<CubeLeg> _legs = new List<CubeLeg>();

	public CubeLegAnimator(GameObject robot)
	{
		_legAudio = new CubeLegAudio(robot);
	}

	public void AddLeg(CubeLeg leg)
	{
		_legs.Add(leg);
	}

	public void RemoveLeg(CubeLeg leg)
	{
		_legs.Remove(leg);
	}

	public void UpdateLegs(float dt)
	{
		UpdateStepTimer(dt);
		for (int i = 0; i < _legs.Count; i++) {
			CubeLeg leg = _legs[i];
			// A leg with a null T ends the whole update for this frame, so the legs after it and
			// the audio update are skipped.
			if (leg.T == null) {
				return;
			}
			UpdateLeg(leg, dt);
		}
		_legAudio.UpdateLegs(_legs);
	}

	void UpdateStepTimer(float dt)
	{
		UpdateStepInterval();
		_stepTimer += dt;
		if (_stepTimer >= _stepInterval) {
			_stepTimer = 0f;
			// Groups toggle 0 → 1 → 0. Legs in the other group lose Up only when they are not
			// mid-step (Down), so a running step always finishes.
			if (++_activeStepGroup > 1) {
				_activeStepGroup = 0;
			}
			for (int i = 0; i < _legs.Count; i++) {
				CubeLeg leg = _legs[i];
				if (leg.legGraphics.Index == _activeStepGroup) {
					leg.legGraphics.Up = true;
				}
				else if (!leg.legGraphics.Down) {
					leg.legGraphics.Up = false;
				}
			}
		}
	}

	void UpdateStepInterval()
	{
		float maxSpeed = 0f;
		float minStride = float.MaxValue;
		for (int i = 0; i < _legs.Count; i++) {
			CubeLeg leg = _legs[i];
			maxSpeed = Mathf.Max(maxSpeed, Mathf.Max(leg.legData.speed, leg.movement.GetSpeed()));
			minStride = Mathf.Min(minStride, leg.validLegRadius * 2f);
		}
		// The interval is the time needed to cover the shortest stride at the fastest speed,
		// capped at 0.4 s. For example, a radius of 0.5 gives a stride of 1, and at speed 5 that
		// is 0.2 s. A zero speed divides to infinity, so Min falls back to 0.4.
		_stepInterval = Mathf.Min(minStride / maxSpeed, _maxStepInterval);
	}

	void UpdateLeg(CubeLeg leg, float dt)
	{
		UpdateVisibility(leg);
		TryStartStep(leg);
		UpdateStep(leg, dt);
		UpdateRetraction(leg, dt);
	}

	void UpdateVisibility(CubeLeg leg)
	{
		if (leg.wasHidden != leg.isHidden) {
			leg.wasHidden = leg.isHidden;
			leg.ik.enabled = !leg.isHidden;
		}
	}

	void TryStartStep(CubeLeg leg)
	{
		// Back marks a retraction in progress, which a new step must not interrupt.
		if (leg.isHidden || !leg.legGraphics.Up || leg.legGraphics.Back) {
			return;
		}
		// A full step needs footPosition more than 0.1 units from the target (0.01 squared).
		// Otherwise a drift of exactFootPosition beyond 0.05 units starts a Front step, which
		// skips the lift and the attach sound.
		if (NeedsStep(leg)) {
			StartStep(leg);
		}
		else if (NeedsAdjustment(leg)) {
			leg.legGraphics.Front = true;
			StartStep(leg);
		}
	}

	bool NeedsStep(CubeLeg leg)
	{
		float sqrDistance = (leg.legData.targetPosition - leg.footPosition).sqrMagnitude;
		return sqrDistance > 0.010000001f;
	}

	bool NeedsAdjustment(CubeLeg leg)
	{
		float sqrDistance = (leg.legData.targetPosition - leg.exactFootPosition).sqrMagnitude;
		return sqrDistance > 0.0025000002f;
	}

	void StartStep(CubeLeg leg)
	{
		if (!leg.legGraphics.Down) {
			// The step lasts the rest of the current interval, but never less than
			// animationTimeFastStep. The start is stored as an offset in body-local space, so it
			// follows the body while it moves. A leg that is already Down is only retargeted.
			leg.legGraphics.Scale = Mathf.Max(_stepInterval - _stepTimer, leg.animationTimeFastStep);
			leg.legGraphics.Value = 0f;
			Vector3 startOffset = Quaternion.Inverse(leg.T.rotation) * (leg.footPosition - leg.position);
			leg.legGraphics.LocalVelocity = startOffset;
			if (!leg.legGraphics.Front) {
				_legAudio.OnLegAttached(leg);
			}
		}
		leg.legGraphics.LocalPosition = leg.legData.targetPosition;
		leg.legGraphics.Down = true;
	}

	void UpdateStep(CubeLeg leg, float dt)
	{
		if (!leg.legGraphics.Down) {
			return;
		}
		leg.legGraphics.Value += dt;
		if (leg.legGraphics.Value < leg.legGraphics.Scale) {
			// Value counts up from 0 to Scale. The movement curve maps that progress to the
			// fraction of travel, and the height curve adds lift on top for normal steps.
			float progress = leg.footMovementCurve.Evaluate(leg.legGraphics.GetScaledValue());
			Vector3 start = leg.T.rotation * leg.legGraphics.LocalVelocity + leg.position;
			Vector3 travel = (leg.legGraphics.LocalPosition - start) * progress;
			Vector3 lift = Vector3.zero;
			if (!leg.legGraphics.Front) {
				lift = leg.up * leg.animationHeight * leg.footHeightCurve.Evaluate(progress);
			}
			leg.footPosition = start + travel + lift;
		}
		else {
			// When the step finishes, the foot snaps to the target and all step flags clear, so
			// the next group switch can lift the leg again.
			if (leg.legData.IsHeld() && !leg.legGraphics.Front) {
				_legAudio.OnLegDetached(leg);
			}
			leg.footPosition = leg.legGraphics.LocalPosition;
			leg.legGraphics.Up = false;
			leg.legGraphics.Down = false;
			leg.legGraphics.Front = false;
		}
	}

	void UpdateRetraction(CubeLeg leg, float dt)
	{
		// A visible leg whose IsHeld returns false is moved to retractedPosition over
		// animationTimeSlowStep. While it is Down the target keeps being refreshed, and afterwards
		// the foot stays pinned there.
		if (!leg.isHidden && !leg.legData.IsHeld()) {
			if (!leg.legGraphics.Back) {
				leg.legGraphics.Value = 0f;
				leg.legGraphics.Scale = leg.animationTimeSlowStep;
				Vector3 startOffset = Quaternion.Inverse(leg.T.rotation) * (leg.footPosition - leg.position);
				leg.legGraphics.LocalVelocity = startOffset;
				leg.legGraphics.LocalPosition = leg.retractedPosition;
				leg.legGraphics.Down = true;
				leg.legGraphics.Back = true;
			}
			else if (leg.legGraphics.Down) {
				leg.legGraphics.LocalPosition = leg.retractedPosition;
			}
			else {
				leg.footPosition = leg.retractedPosition;
			}
		}
		else {
			leg.legGraphics.Back = false;
		}
	}
}
