/*
 * Drives a multi-leg walking gait. Legs are grouped into rows of equal z, and each leg is given an
 * animation frame index; a shared clock then steps a current frame, and legs whose index matches
 * it are lifted. AddLeg and RemoveLeg recompute the frame assignment, while UpdateLegs runs every
 * tick: it advances the clock and sound, then for each leg handles IK hiding, step starts, foot
 * interpolation, retraction when not held, and foot tilt, in that order. The legGraphics flags Up,
 * Down, Back and Front, with Value as elapsed time and Scale as duration, form each leg's step
 * state shared by these methods.
 */
using Simulation;
using UnityEngine;

internal sealed class LegGaitController
{
    CubeMechSoundPlayer _soundPlayer;
    FootPlacer _footPlacer;
    /// <summary>
    /// Upper bound in seconds on the step interval, applied with Mathf.Min in
    /// CalculateAnimationSpeed.
    /// </summary>
    float animationSpeedMultiplier = 0.5f;
    /// <summary>
    /// Seconds between clock ticks; it is recomputed on every update, so 0.3 holds only until the
    /// first UpdateLegs.
    /// </summary>
    float _animationTimeFastStep = 0.3f;
    /// <summary>
    /// Accumulates deltaTime and is reset to 0 on each tick; LockFootOn also reads it to time a
    /// step to the next tick.
    /// </summary>
    float _animationClockTimer;
    Svelto.DataStructures.FasterList<CubeMechLeg> _legs = new Svelto.DataStructures.FasterList<CubeMechLeg>();
    int _currentAnimationFrame = 0;
    /// <summary>
    /// Highest frame index before wrapping to 0; CalculateAnimationAmountOfFrames sets it to 1, so
    /// frames cycle 0, 1, 0, 1.
    /// </summary>
    int _animationAmountOfFrames;

    public LegGaitController(GameObject target)
    {
        _soundPlayer = new CubeMechSoundPlayer(target);
        _footPlacer = new FootPlacer();
    }

    public void AddLeg(CubeMechLeg leg)
    {
        _legs.Add(leg);
        // A new leg starts with its foot at the jumping retracted position, rotating and not held,
        // so it is treated as airborne until it is held.
        leg.footPosition = leg.jumpingRetractedPosition;
        leg.legData.IsRotating = true;
        leg.legData.SetHeld(false);
        CalculateAnimationFrames();
    }

    public void RemoveLeg(CubeMechLeg leg)
    {
        // Stops the leg's skidding effect before it leaves the list, so no effect keeps playing
        // for a leg that is no longer updated.
        Reset(leg);
        _legs.Remove(leg);

        if (_legs.Count == 0)
        {
            _soundPlayer.StopAllLoops();
        }

        CalculateAnimationFrames();
    }

    void Reset(CubeMechLeg leg)
    {
        _footPlacer.StopSkiddingEffect(leg);
    }

    void CalculateAnimationAmountOfFrames()
    {
        _animationAmountOfFrames = 1;
    }

    void CalculateAnimationFrames()
    {
        // The index carries over from row to row, so the frame numbers continue across the whole
        // body instead of restarting at each row.
        int index = 0;
        bool isLeftLeg = true;
        bool wasLastRow = false;
        CalculateAnimationAmountOfFrames();
        for (int i = 0; i < _legs.Count; i++)
        {
            var legRow = GetRowBy(i);
            index = AddFramesToRow(legRow, index, isLeftLeg);
            // The direction flips after any row of two or more legs, and after every second
            // single-leg row. Example with two rows of two legs: row one, left to right, gets 0
            // and 1, and the index wraps to 0. Row two is then walked right to left, so its
            // rightmost leg gets 0 and its left leg gets 1. Diagonal legs therefore share a frame.
            if (wasLastRow || legRow.Count > 1)
            {
                isLeftLeg = !isLeftLeg;
                wasLastRow = false;
            }
            else
            {
                wasLastRow = true;
            }
            // Skips the remaining legs of the row just handled; the loop's own increment moves i
            // to the first leg of the next row.
            i += legRow.Count - 1;
        }
    }

    /// <summary>
    /// Gives consecutive frame numbers to the row, wrapping past _animationAmountOfFrames back to
    /// 0, and returns the next number to use. With the value 1 the numbers run 0, 1, 0, 1.
    /// </summary>
    int AddFramesToRow(System.Collections.Generic.List<CubeMechLeg> row, int startingAnimationFrame, bool isLeftLeg)
    {
        if (isLeftLeg)
        {
            for (var i = 0; i < row.Count; i++)
            {
                row[i].legGraphics.Index = startingAnimationFrame;
                if (++startingAnimationFrame > _animationAmountOfFrames)
                {
                    startingAnimationFrame = 0;
                }
            }
        }
        else
        {
            for (var i = row.Count - 1; i >= 0; i--)
            {
                row[i].legGraphics.Index = startingAnimationFrame;
                if (++startingAnimationFrame > _animationAmountOfFrames)
                {
                    startingAnimationFrame = 0;
                }
            }
        }
        return startingAnimationFrame;
    }

    /// <summary>
    /// Collects the run of legs that starts at startIndex and whose z lies within 0.001 of the
    /// first leg's z, stopping at the first leg that differs. Rows therefore depend on the order of
    /// _legs: equal-z legs that are not adjacent form separate rows.
    /// </summary>
    System.Collections.Generic.List<CubeMechLeg> GetRowBy(int startIndex)
    {
        var startZPosition = _legs[startIndex].position.z;

        var rowLegs = new System.Collections.Generic.List<CubeMechLeg>();
        rowLegs.Clear();

        for (var i = startIndex; i < _legs.Count; i++)
        {
            var leg = _legs[i];
            var legPosition = leg.position;
            if (Mathf.Abs(legPosition.z - startZPosition) < 0.001f)
            {
                rowLegs.Add(leg);
            }
            else
            {
                break;
            }
        }
        // Sorting by ascending x makes the forward pass in AddFramesToRow run from lowest to
        // highest x.
        rowLegs.Sort((x, y) => x.position.x.CompareTo(y.position.x));
        return rowLegs;
    }

    public void UpdateLegs(float deltaTime)
    {
        AdjustAnimationSpeed(deltaTime);
        _soundPlayer.UpdateFromLegs(_legs);

        for (var i = 0; i < _legs.Count; i++)
        {
            var leg = _legs[i];
            // A leg with a null T ends the update for itself and for every leg after it in the
            // list, not only for that one leg.
            if (leg.T == null)
            {
                return;
            }

            UpdateFootState(leg, deltaTime);
        }
    }

    void AdjustAnimationSpeed(float deltaTime)
    {
        CalculateAnimationSpeed();
        _animationClockTimer += deltaTime;

        // On each tick the current frame advances and wraps. Legs whose index matches it get Up;
        // every other leg loses Up unless it is mid-step (Down).
        if (_animationClockTimer >= _animationTimeFastStep)
        {
            _animationClockTimer = 0;
            if (++_currentAnimationFrame > _animationAmountOfFrames)
            {
                _currentAnimationFrame = 0;
            }

            for (var i = 0; i < _legs.Count; ++i)
            {
                var legGraphics = _legs[i].legGraphics;
                if (legGraphics.Index == _currentAnimationFrame)
                {
                    legGraphics.Up = true;
                }
                else
                {
                    if (legGraphics.Down == false)
                    {
                        legGraphics.Up = false;
                    }
                }
            }
        }
    }

    void CalculateAnimationSpeed()
    {
        // velocity is the largest Drag or maximum lateral speed found on any leg, and
        // minimumAnimationSpeed is the shortest stride, validLegRadius times
        // percentageOfStrideLength.
        var velocity = 0f;
        var minimumAnimationSpeed = float.MaxValue;
        for (var i = 0; i < _legs.Count; i++)
        {
            var leg = _legs[i];
            velocity = Mathf.Max(new[] { velocity, leg.legData.Drag, leg.movement.GetMaxLateralSpeed() });
            minimumAnimationSpeed = Mathf.Min(minimumAnimationSpeed, leg.validLegRadius * leg.percentageOfStrideLength);
        }

        // The step time is stride divided by speed, capped at 0.5. Example: a stride of 0.6 at
        // speed 3 gives 0.2 s; at speed 0.5 it gives 1.2 s, which is capped to 0.5. With no legs,
        // or a velocity of zero with a positive stride, the division yields infinity and the cap
        // applies.
        _animationTimeFastStep = Mathf.Min(minimumAnimationSpeed / velocity, animationSpeedMultiplier);
        if (_animationAmountOfFrames == 2)
        {
            _animationTimeFastStep *= 0.6f;
        }
    }

    void UpdateFootState(CubeMechLeg leg, float deltaTime)
    {
        // Flipped legs skip all foot handling, including rotation and retraction.
        if (leg.legData.IsFlipped)
        {
            return;
        }

        UpdateHideSkiddingEffectsFor(leg);
        UpdateWhenAnimationIsDone(leg);
        UpdateMovingFeet(leg, deltaTime);
        UpdateLocksOnFeet(leg, deltaTime);
        UpdateFootRotation(leg);
    }

    void UpdateFootRotation(CubeMechLeg leg)
    {
        var legData = leg.legData;
        // Foot tilt stays untouched while IsRotating, which AddLeg sets to true.
        if (legData.IsRotating)
        {
            return;
        }

        var forwardVector = leg.forward;
        var rightVector = leg.right;

        // LastPosition is used here as the ground normal under the foot.
        var footGroundNormal = legData.LastPosition;
        var newRight = Vector3.Cross(-rightVector, footGroundNormal);
        var newForward = Vector3.Cross(forwardVector, footGroundNormal);
        var projectOnPlaneRight = Vector3.ProjectOnPlane(newRight, Vector3.up);
        var projectOnPlaneForward = Vector3.ProjectOnPlane(newForward, Vector3.up);

        // Each tilt angle is measured between the rotated axis and its projection onto the
        // horizontal plane, so it is 0 on flat ground. The dot products then supply the sign of
        // each tilt.
        var angleForX = Vector3.Angle(newRight, projectOnPlaneRight);
        var angleForZ = Vector3.Angle(newForward, projectOnPlaneForward);

        var directionForX = Mathf.Sign(Vector3.Dot(rightVector, Vector3.Cross(-forwardVector, projectOnPlaneRight)));
        var directionForZ = Mathf.Sign(Vector3.Dot(forwardVector, Vector3.Cross(-rightVector, projectOnPlaneForward)));

        angleForX *= directionForX;
        angleForZ *= directionForZ;

        // Pitch and roll come from the ground, and yaw comes from the leg's own transform plus 90
        // degrees.
        var footRotation = Quaternion.Euler(angleForZ, leg.transform.eulerAngles.y + 90, angleForX);
        leg.actualFootTransform.rotation = footRotation;
    }

    void UpdateHideSkiddingEffectsFor(CubeMechLeg leg)
    {
        // Acts only when isHidden changes, so the IK component is toggled once per change rather
        // than every frame; IK is disabled while the leg is hidden.
        if (leg.wasHidden != leg.isHidden)
        {
            leg.wasHidden = leg.isHidden;
            leg.ik.enabled = !leg.isHidden;
        }
    }

    void UpdateWhenAnimationIsDone(CubeMechLeg leg)
    {
        CubeMoveState legData = leg.legData;
        RotorState legGraphics = leg.legGraphics;

        if (leg.isHidden)
        {
            return;
        }

        // Continues only for a leg that is lifted and not retracting, or that is held and marked
        // dirty.
        if (false == ((legGraphics.Up && false == legGraphics.Back) || (legData.GetHeld() && legData.GetDirty())))
        {
            return;
        }

        // A foot over 0.6 units from its target (the square of 0.6 is 0.36), held and not dirty,
        // locks on. Any other case over 0.15 units sets Front first, which suppresses the height
        // arc in UpdateWhileAnimationIsNotDone.
        if (MustLockFootOn(leg))
        {
            LockFootOn(leg);
        }
        else if (MustUnlockAnimationBecauseTooFarAwayFromTruePosition(leg))
        {
            legGraphics.Front = true;
            LockFootOn(leg);
        }
    }

    bool MustLockFootOn(CubeMechLeg leg)
    {
        bool yes = true;
        CubeMoveState legData = leg.legData;

        float distanceBetweenFootAndGround = (legData.TargetPosition - leg.footPosition).sqrMagnitude;
        return distanceBetweenFootAndGround > 0.36f &&
               false == legData.GetDirty() && legData.GetHeld() == yes;
    }

    bool MustUnlockAnimationBecauseTooFarAwayFromTruePosition(CubeMechLeg leg)
    {
        float distanceBetweenFootAndGround = (leg.legData.TargetPosition - leg.footPosition).sqrMagnitude;
        return distanceBetweenFootAndGround > 0.15f * 0.15f;
    }

    void LockFootOn(CubeMechLeg leg)
    {
        var legGraphics = leg.legGraphics;

        // A new step starts only when none is running. Its duration is the time left until the
        // next tick, but at least the leg's own step time. Example: a tick of 0.3 with the timer
        // at 0.1 and a leg step of 0.15 gives 0.2.
        if (legGraphics.Down == false)
        {
            legGraphics.Scale = Mathf.Max(_animationTimeFastStep - _animationClockTimer, leg.animationTimeFastStep);
            legGraphics.Value = 0f;

            // The foot's start offset is stored in the local space of T, so the start point
            // follows the body while the step plays.
            var worldToLocalMatrix = Quaternion.Inverse(leg.T.rotation) * (leg.footPosition - leg.position);
            legGraphics.LocalVelocity = worldToLocalMatrix;
        }
        // The target is written even during a running step, which retargets it without restarting
        // the timing.
        legGraphics.LocalPosition = leg.legData.TargetPosition;
        legGraphics.Down = true;
    }

    void UpdateMovingFeet(CubeMechLeg leg, float deltaTime)
    {
        var legData = leg.legData;
        if ((legData.IsSelected && legData.IsVisible) || legData.IsFlipped)
        {
            leg.footPosition = legData.TargetPosition;
            if (false == legData.IsFlipped)
            {
                _footPlacer.PlaySkiddingEffect(leg, leg.footPosition);
            }
        }
        else
        {
            // Skidding only plays while the leg is selected and visible, so it is stopped in every
            // other case.
            if (false == leg.legEffects.skiddingEffectHidden)
            {
                _footPlacer.StopSkiddingEffect(leg);
            }

            var legGraphics = leg.legGraphics;
            if (legGraphics.Down)
            {
                legGraphics.Value += deltaTime;
                if (legGraphics.Value < legGraphics.Scale)
                {
                    // Ends the step one frame early when the next frame would pass Scale, so the
                    // foot lands exactly on the target. Example: Scale 0.2, Value 0.19 and a delta
                    // of 0.016 give 0.206, which is past 0.2, so the step ends now.
                    if ((legGraphics.Value + deltaTime) > legGraphics.Scale)
                    {
                        UnlockFootMovement(leg);
                    }
                    else
                    {
                        UpdateWhileAnimationIsNotDone(leg);
                    }
                }
                else
                {
                    UnlockFootMovement(leg);
                }
            }
            else
            {
                // With no step running, the foot is pinned to the last target and the hip to the
                // stored direction.
                leg.footPosition = legGraphics.LocalPosition;
                leg.hipDirection = legGraphics.WorldPosition;
            }
        }
    }

    void UnlockFootMovement(CubeMechLeg leg)
    {
        var legGraphics = leg.legGraphics;
        var legData = leg.legData;

        leg.footPosition = legGraphics.LocalPosition;
        legGraphics.Up = false;
        legGraphics.Down = false;
        legGraphics.Front = false;
        // Value is pinned at Scale and dirty is cleared, so the step reads as finished and
        // UpdateWhenAnimationIsDone will not retrigger from the dirty flag.
        legGraphics.Value = legGraphics.Scale;
        legGraphics.WorldPosition = -leg.forward;
        legData.SetDirty(false);
        // Landing effects and sound are played only for a normal held step, not while a jump
        // (Right) or landing (Left) flag is pending.
        if (false == legGraphics.Left && false == legGraphics.Right && legData.GetHeld() && false == legData.IsVisible && legGraphics.Front == false)
        {
            _footPlacer.PlayWalkingEffect(leg, leg.footPosition);
            if (legData.IsAttached == false)
            {
                _soundPlayer.PlayLegStep(leg, _animationAmountOfFrames, _legs.Count);
            }
            else
            {
                _soundPlayer.PlayLegStop(leg, _animationAmountOfFrames, _legs.Count);
            }
            legGraphics.Magnitude = legData.Drag;
        }
    }

    void UpdateWhileAnimationIsNotDone(CubeMechLeg leg)
    {
        var legGraphics = leg.legGraphics;
        float percentage = leg.footMovementCurve.Evaluate(legGraphics.GetScaledValue());
        // The start point is rebuilt each frame from the stored local offset, using T's current
        // rotation.
        Vector3 currentFootPosition = leg.position + leg.T.rotation * legGraphics.LocalVelocity;
        Vector3 from = currentFootPosition;
        // This is the offset toward the target scaled by the curve, added to the step's start
        // position, so the foot eases toward the target each frame.
        Vector3 to = (legGraphics.LocalPosition - currentFootPosition) * percentage;

        Vector3 heightDirection = Vector3.zero;
        if (false == legGraphics.Front)
        {
            // The lift follows footHeightCurve over the same scaled progress. A Front step gets no
            // lift, and when it is also dirty it moves straight to the target.
            heightDirection = leg.up * leg.animationHeight * leg.footHeightCurve.Evaluate(legGraphics.GetScaledValue());
        }
        else
        {
            if (leg.legData.GetDirty())
            {
                to = legGraphics.LocalPosition - currentFootPosition;
            }
        }
        leg.footPosition = from + to + heightDirection;
        leg.hipDirection = leg.transform.parent.forward;
    }

    void UpdateLocksOnFeet(CubeMechLeg leg, float deltaTime)
    {
        var legGraphics = leg.legGraphics;
        // Right is a one-shot flag: the jump effect plays once and the flag is cleared.
        if (legGraphics.Right)
        {
            _footPlacer.PlayJumpEffect(leg, leg.footPosition);
            legGraphics.Right = false;
        }

        // A grounded leg, meaning held or hidden, plays any pending landing effect once and clears
        // Back, so the next airborne phase starts a new retraction.
        if (leg.isHidden || leg.legData.GetHeld())
        {
            if (legGraphics.Left)
            {
                _footPlacer.PlayLandingEffect(leg, leg.footPosition);
                legGraphics.Left = false;
            }
            legGraphics.Back = false;
            return;
        }

        Vector3 retractionPosition = Vector3.zero;
        // A rotating leg retracts to the jumping position; any other leg retracts to the falling
        // position.
        if (leg.legData.IsRotating)
        {
            retractionPosition = leg.jumpingRetractedPosition;
        }
        else
        {
            retractionPosition = leg.fallingRetractedPosition;
        }

        // On the first airborne frame a retraction step starts from the current foot offset and
        // lasts half the leg's step time. Later frames keep retargeting while it runs, and once it
        // is done the foot is snapped to the retraction point.
        if (false == legGraphics.Back)
        {
            legGraphics.Value = 0;
            legGraphics.Scale = leg.animationTimeFastStep * 0.5f;
            var worldToLocalMatrix = Quaternion.Inverse(leg.T.rotation) * (leg.footPosition - leg.position);

            legGraphics.LocalVelocity = worldToLocalMatrix;

            legGraphics.LocalPosition = retractionPosition;
            legGraphics.Down = true;
            legGraphics.Back = true;
        }
        else
        {
            if (legGraphics.Down == true)
            {
                legGraphics.LocalPosition = retractionPosition;
            }
            else
            {
                leg.footPosition = retractionPosition;
                legGraphics.LocalPosition = retractionPosition;
            }
        }
    }
}
