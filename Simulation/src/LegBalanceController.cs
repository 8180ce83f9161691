/*
 * Balances and moves a legged machine's rigidbody by applying forces through each leg.
 * ApplyGravity reads input into moveInput and jumpRequested, then updates the leg animator.
 * ApplyStep consumes that state: it refreshes per-leg weight when mass changes, handles jumping
 * and the grounded timer, applies auto-righting torque, and runs each leg through UpdateMover to
 * compute and apply its force. The base-class isGrounded flag and each leg's isSnapped flag gate
 * the leg forces, and JumpForce, FlyMode and SetEnterTime toggle them. The alignment-rectifier
 * callbacks switch input off and snap every leg for as long as the rectifier runs.
 */
using Simulation;
using UnityEngine;
using Svelto.ES.Legacy;

internal sealed class LegBalanceController : LegFootPlacer, ComponentBase, IComponent
{

    private readonly float         autoRightingDamping = 60.0f;
    private readonly float         autoRightingStrength = 90.0f;
    private readonly float         autoRightingDuration = 1.0f;
    private readonly float         autoRightingFadeTime = 1.0f;
    /// <summary>
    /// Seconds that the grounded timer counts down in JumpForce before snapped legs are released.
    /// </summary>
    private readonly float         groundedTime = 0.6f;
    private readonly float         downwardForceReduction = 0.5f;

    private IMachineControl machineControl;
    private Vector3         moveInput;
    private float           lastGroundedTime;
    private float           cachedMass;
    private float           groundedTimer;
    private bool            jumpRequested;
    private Rigidbody       body;
    private bool            firstFrameSkipped;
    private bool            inputEnabled = true;

    public LegBalanceController(GameObject a, IMachineControl b, int g)
    {
        // The body comes from this object or its children, and the leg animator is built on that
        // body's GameObject.
        body = a.GetComponentInChildren<Rigidbody>();
        machineControl = b;

        legRegistry = new CubeLegAnimator(body.gameObject);
        groundMask = g;
    }

    void ComponentBase.AlignmentRectifierStarted()
    {
        inputEnabled = false;
        moveInput = Vector3.zero;
        // With groundDistance at float.MaxValue, MoveTowardsGround's height weight drops to zero.
        // Snapping every leg also stops TakeActionOnLeg from applying force.
        groundDistance = float.MaxValue;

        for (int i = 0; i < legs.Count; i++)
        {
            SetForWriting(legs[i].legData);
        }
    }

    void ComponentBase.AlignmentRectifierEnded()
    {
        inputEnabled = true;
    }

    public override void AddLeg(Simulation.CubeLeg val)
    {
        base.AddLeg(val);

        CalculateWeightPerLeg();

        // A leg added while the rectifier runs is snapped like the others, so it exerts no force
        // either.
        if (!inputEnabled)
        {
            SetForWriting(val.legData);
        }
    }

    public override void RemoveLeg(CubeLeg val)
    {
        base.RemoveLeg(val);
        CalculateWeightPerLeg();
    }

    public override void ApplyGravity(float val)
    {
        if (legs.Count <= 0)
        {
            return;
        }

        if (inputEnabled)
        {
            UpdateInput();
        }

        legRegistry.UpdateLegs(val);
    }

    public override void ApplyStep(float val)
    {
        if (legs.Count <= 0)
        {
            return;
        }

        // The first call that finds legs returns without acting. Nothing resets firstFrameSkipped,
        // so every later call runs the full sequence.
        if (!firstFrameSkipped)
        {
            firstFrameSkipped = true;
            return;
        }

        // Weight is refreshed before the jump and per-leg forces, so this step already uses the
        // current mass.
        CheckMassChanged();
        JumpForce(val);

        if (inputEnabled)
        {
            AutoRighting(val);
        }

        for (int i = 0; i < legs.Count; i++)
        {
            UpdateMover(legs[i], val);
        }
    }

    public override void Reset()
    {
        isGrounded = true;
        SetEnterTime();
    }

    private void SetForWriting(FaceRotationTracker a)
    {
        a.SetHeld(false);
        a.isSnapped = true;
    }

    private void UpdateInput()
    {
        Input();
        FlyMode();
    }

    private void UpdateMover(Simulation.CubeLeg a, float b)
    {
        // Cached values are refreshed first because every step below reads the leg's position and
        // axes. UpdateLegData runs once whenever isAnimating is false, re-anchoring pivot and
        // origin at the foot.
        a.UpdateCachedValues();
        if (!a.legData.isAnimating)
        {
            UpdateLegData(a, b);
        }

        SetLimits(a);

        if (inputEnabled)
        {
            PlaceFoot(a, b);
        }
        
        // Leg velocity is updated after foot placement and before TakeActionOnLeg, which damps and
        // limits using that velocity.
        UpdateLegVelocity(a, b);
        TakeActionOnLeg(a, b);
    }

    private void UpdateLegData(Simulation.CubeLeg val, float a)
    {
        val.legData.isAnimating = true;
        val.legData.velocity = Vector3.zero;
        val.legData.speed = 0.0f;
        val.legData.pivotPoint = val.legData.originPosition = val.exactFootPosition;
    }

    private void TakeActionOnLeg(Simulation.CubeLeg val, float a)
    {
        SetLimitedHead(val);
        // SetLimitedHead runs for every leg, but force is applied only when the leg is unsnapped
        // and the controller's isGrounded is false. A leg that is not held gets a zero force.
        if (!val.legData.isSnapped && !isGrounded)
        {
            Vector3 force = Vector3.zero;
            Vector3 relativeInput = GetRelativeInput(val);

            if (val.legData.IsHeld())
            {
                force += MoveTowardsTarget(val);
                force += MoveTowardsGround(val);
                force += MoveTowardsGroundForMovement(val, relativeInput);
                force += AntiMovement(val);
                force += AntiMovementNotNeeded(val);
                force += MoveWhenNotMoving(val);
            }

            body.AddForceAtPosition(force, val.forcePoint);
        }
    }

    private Vector3 GetRelativeInput(CubeLeg val)
    {
        // Maps world-style input into the frame of the cube face the leg sits on. Reflect with
        // forward negates z, and Reflect with right negates x. Example for Front: (1,0,1) becomes
        // (1,0,-1), and if the leg is flipped it becomes (-1,0,-1). For Back, the 180° turn gives
        // (-x,y,-z), and the reflection restores z to give (-x,y,z).
        Vector3 relativeInput = moveInput;
        switch (val.legData.GetCurrentFace())
        {
            case CubeFace.Front:
                {
                    relativeInput = Vector3.Reflect(relativeInput, Vector3.forward);
                    if (val.legData.isFlipped)
                    {
                        relativeInput = Vector3.Reflect(relativeInput, Vector3.right);
                    }
                    break;
                }
            case CubeFace.Back:
                {
                    relativeInput = RotateRelativeInput(relativeInput, 180.0f, Vector3.up);
                    relativeInput = Vector3.Reflect(relativeInput, Vector3.forward);
                    if (val.legData.isFlipped)
                    {
                        relativeInput = Vector3.Reflect(relativeInput, Vector3.right);
                    }
                    break;
                }
            case CubeFace.Left:
                {
                    relativeInput = RotateRelativeInput(relativeInput, -90.0f, Vector3.up);
                    relativeInput = Vector3.Reflect(relativeInput, Vector3.right);
                    if (val.legData.isFlipped)
                    {
                        relativeInput = Vector3.Reflect(relativeInput, Vector3.forward);
                    }
                    break;
                }
            case CubeFace.Right:
                {
                    relativeInput = RotateRelativeInput(relativeInput, 90.0f, Vector3.up);
                    relativeInput = Vector3.Reflect(relativeInput, Vector3.right);
                    if (val.legData.isFlipped)
                    {
                        relativeInput = Vector3.Reflect(relativeInput, Vector3.forward);
                    }
                    break;
                }
        }
        return relativeInput;
    }

    private Vector3 RotateRelativeInput(Vector3 a, float b, Vector3 g)
    {
        Quaternion quaternion = Quaternion.AngleAxis(b, g);
        return quaternion * a;
    }

    private void Input()
    {
        if (machineControl != null)
        {
            // Each axis collapses to -1, 0 or 1, so the analog magnitude is discarded. For
            // example, a forward axis of 0.3 gives z = 1.
            moveInput = Vector3.zero;
            if (machineControl.horizontalAxis > 0.0f)
            {
                moveInput.x = 1f;
            }
            else if (machineControl.horizontalAxis < 0.0f)
            {
                moveInput.x = -1f;
            }
            else
            {
                moveInput.x = 0f;
            }

            if (machineControl.moveUpwards)
            {
                moveInput.y = 1f;
            }
            else if (machineControl.moveDown)
            {
                moveInput.y = -1f;
            }
            else
            {
                moveInput.y = 0f;
            }

            if (machineControl.forwardAxis > 0.0f)
            {
                moveInput.z = 1f;
            }
            else if (machineControl.forwardAxis < 0.0f)
            {
                moveInput.z = -1f;
            }
            else
            {
                moveInput.z = 0f;
            }

            // While moving backwards, steering is inverted. Horizontal 0.8 with forward -0.3 gives
            // x = 1, z = -1, and x is then flipped to -1.
            if (moveInput.z < -0.5f)
            {
                moveInput.x = -moveInput.x;
            }
        }
    }

    private void FlyMode()
    {
        // jumpRequested lasts only until the next input update, so JumpForce sees it only if
        // ApplyStep runs in between.
        jumpRequested = false;
        if (moveInput.y > 0.0f)
        {
            if (!isGrounded)
            {
                for (int i = 0; i < legs.Count; i++)
                {
                    // Any snapped leg blocks a jump request.
                    if (legs[i].legData.isSnapped)
                    {
                        return;
                    }
                }
                jumpRequested = true;
            }
        }
        else
        {
            // Releasing up clears isGrounded, which lets JumpForce count down the grounded timer.
            isGrounded = false;
        }
    }

    private void SetLimits(Simulation.CubeLeg a)
    {
        if (moveInput.y < 0.0f)
        {
            // Holding down makes every leg aim for its crouching height instead of its normal
            // ideal height.
            a.legData.scaleFactor = a.movement.GetIdealCrouchingHeight();
        }
        else
        {
            a.legData.scaleFactor = a.movement.GetIdealHeight();
        }
    }

    /// <summary>
    /// A leg settles when flat input is near zero (squared length under 0.1) and its target is
    /// pinned where its foot is; any input above that frees it again.
    /// </summary>
    private void SetLimitedHead(Simulation.CubeLeg a)
    {
        Vector3 relativeInput = moveInput;
        relativeInput.y = 0.0f;
        if (!a.legData.isGrounded)
        {
            if (relativeInput.sqrMagnitude < 0.1f)
            {
                a.legData.isGrounded = true;
                a.legData.targetPosition = a.exactFootPosition;
            }
        }
        else if (relativeInput.sqrMagnitude >= 0.1f)
        {
            a.legData.isGrounded = false;
        }
    }

    private Vector3 MoveTowardsTarget(Simulation.CubeLeg a)
    {
        Vector3 force = Vector3.zero;
        // The direction's length runs from 0 to 1, so this force is at most the leg's maximum
        // upward force.
        force = a.movement.GetMaxUpwardsForce() * MoveTowardsTargetDirection(a);

        float p = Vector3.Dot(Vector3.up, force.normalized);
        p = (p + 1)*0.5f;

        if (p < 0)
        {
            force -= force * downwardForceReduction * Mathf.Abs(p);
        }
        force *= a.diminishingReturns.diminishingReturnsValue;
        Debug.DrawRay(a.forcePoint, (force * 0.001f), Color.white);
        return force;
    }

    private Vector3 MoveTowardsGround(Simulation.CubeLeg a)
    {
        Vector3 force = Vector3.zero;

        float footToGroundMagnitude = Vector3.Dot(a.legData.velocity, a.up);
        // This weight is 1 when groundDistance equals scaleFactor and falls linearly to 0 once
        // they differ by scaleFactor or more. Example: scaleFactor 2 and groundDistance 2.5 give 1
        // - 0.5 * 0.5 = 0.75.
        float num2 = 1.0f - ((1.0f / a.legData.scaleFactor) * Mathf.Clamp(Mathf.Abs(groundDistance - a.legData.scaleFactor), 0.0f, a.legData.scaleFactor));
        // Velocity along the leg's up axis times the damping force, limited to plus or minus the
        // maximum damping force, then applied along a.down.
        float calculatedDownTargetForceMagnitude = Mathf.Clamp(a.movement.GetUpwardsDampingForce() * footToGroundMagnitude, -a.movement.GetMaxDampingForce(), a.movement.GetMaxDampingForce());
        force = ((a.down * calculatedDownTargetForceMagnitude) * num2) * a.diminishingReturns.diminishingReturnsValue;

        Debug.DrawRay(a.forcePoint, (force * 0.001f), Color.red);
        return force;
    }

    private Vector3 MoveTowardsTargetDirection(Simulation.CubeLeg a)
    {
        // Piecewise by height error. Example with scaleFactor 2 and range 0.5: below 1.5 it
        // returns full up, 1.75 gives up * 0.5, exactly 2 gives zero, 2.25 gives down * 0.5, and
        // above 2.5 it returns full down.
        if (groundDistance < (a.legData.scaleFactor - a.movement.GetIdealHeightRange()))
        {
            return a.up;
        }

        if (groundDistance < a.legData.scaleFactor)
        {
            return a.up * (a.legData.scaleFactor - groundDistance) / a.movement.GetIdealHeightRange();
        }

        if (groundDistance > (a.legData.scaleFactor + a.movement.GetIdealHeightRange()))
        {
            return a.down;
        }

        if (groundDistance > a.legData.scaleFactor)
        {
            return a.down * (groundDistance - a.legData.scaleFactor) / a.movement.GetIdealHeightRange();
        }

        return Vector3.zero;
    }

    private Vector3 MoveTowardsGroundForMovement(Simulation.CubeLeg a, Vector3 direction)
    {
        Vector3 force = Vector3.zero;
        // Components within 0.1 of zero count as no input. Driven axes push with the bob force
        // sideways and the lateral force front to back, and idle axes get velocity damping
        // instead.
        if (direction.x > 0.1f)
        {
            force += MoveTowardsGroundForMovementAlongAxis(a, a.right, a.movement.GetMaxBobForce(), Mathf.Abs(direction.x));
        }
        else if (direction.x < -0.1f)
        {
            force += MoveTowardsGroundForMovementAlongAxis(a, a.left, a.movement.GetMaxBobForce(), Mathf.Abs(direction.x));
        }
        else if (direction.x < 0.1f && direction.x > -0.1f)
        {       
            if (a.legData.IsFrontOrBackFace())
            {
                force += MoveTowardsGroundForMovementHoldPositionAlongAxis(a, a.left, a.movement.GetLateralDampForce());
            }
            else
            {
                force += MoveTowardsGroundForMovementHoldPositionAlongAxis(a, a.left, a.movement.GetLateralDampForce());
            }
        }

        if (direction.z > 0.1f)
        {
            // Positive z drives along a.back and negative z along a.forward, the reverse of how x
            // maps to right and left.
            force += MoveTowardsGroundForMovementAlongAxis(a, a.back, a.movement.GetMaxLateralForce(), Mathf.Abs(direction.z));
        }
        else if (direction.z < -0.1f)
        {
            force += MoveTowardsGroundForMovementAlongAxis(a, a.forward, a.movement.GetMaxLateralForce(), Mathf.Abs(direction.z));
        }
        else if (direction.z < 0.1f && direction.z > -0.1f)
        {
            if (a.legData.IsFrontOrBackFace())
            {
                force += MoveTowardsGroundForMovementHoldPositionAlongAxis(a, a.forward, a.movement.GetLateralDampForce());
            }
            else
            {
                force += MoveTowardsGroundForMovementHoldPositionAlongAxis(a, a.forward, a.movement.GetLateralDampForce());
            }
        }

        return force;
    }

    private Vector3 MoveTowardsGroundForMovementAlongAxis(Simulation.CubeLeg a, Vector3 axisNormalized, float b, float c)
    {
        float p = Vector3.Dot(axisNormalized, a.legData.velocity);
        // Force shrinks as the leg speeds up along the axis, clamped to [-1, 1]; a speed of twice
        // vij gives -1 and pushes back.
        float p2 = Mathf.Clamp(1f - (p / a.movement.GetMaxLateralSpeed()), -1, 1);
        // Example: maximum lateral speed 4 and speed 2 along the axis give p2 = 0.5. With force
        // 100 and input 1 this gives 50 before diminishing returns.
        float num = p2 * b * c;
        num *= a.diminishingReturns.diminishingReturnsValue;
        Vector3 force = axisNormalized * num;

        return force;
    }

    private Vector3 MoveTowardsGroundForMovementHoldPositionAlongAxis(Simulation.CubeLeg a, Vector3 axisNormalized, float b)
    {
        float p = Vector3.Dot(a.legData.velocity, axisNormalized);
        // The force opposes the velocity along the axis. Example: damp force 10 and velocity 3
        // give 30 against the motion, unless the maximum damping force is lower.
        float num = Mathf.Clamp(b * p, -a.movement.GetMaxDampingForce(), a.movement.GetMaxDampingForce());
        num *= a.diminishingReturns.diminishingReturnsValue;
        Vector3 force = -axisNormalized * num;
        Debug.DrawRay(a.forcePoint, force * 0.001f, Color.red);
        return force;
    }

    private Vector3 AntiMovement(Simulation.CubeLeg a)
    {
        Vector3 force = Vector3.zero;

        // This acts only on a settled leg. It works as a spring pulling the leg base back toward
        // the target pinned in SetLimitedHead, with the forward offset corrected by
        // footOffsetToLegBase.
        if (a.legData.isGrounded)
        {
            float p = Vector3.Dot(a.right, a.legData.targetPosition - a.position);
            float p2 = p / a.validLegRadius;
            float p3 = Vector3.Dot(a.forward, a.legData.targetPosition - a.position) - a.footOffsetToLegBase;
            float p4 = p3 / a.validLegRadius;
            // Offsets are divided by validLegRadius. Example: a right offset of 0.5 with radius 1
            // gives half the maximum stopped force along right.
            force = ((a.right * p2) + (a.forward * p4)) *  a.movement.GetMaxStoppedForce() * a.diminishingReturns.diminishingReturnsValue;
            Debug.DrawRay(a.forcePoint, force * 0.001f, Color.grey);
        }

        return force;
    }

    private Vector3 AntiMovementNotNeeded(Simulation.CubeLeg a)
    {
        float vij = a.movement.GetMaxLateralSpeed();
        Vector3 force = Vector3.zero;
        if (a.legData.IsHeld() && a.legData.speed > vij)
        {
            float vik = a.movement.GetMaxWorkingSpeed();
            float num = 1;
            if (vik > vij)
            {
                // The push-back ramps from 0 at speed vij to 1 at vik; if vik is not above vij it
                // is applied at full strength.
                num = Mathf.Clamp01((a.legData.speed - vij) / (vik - vij));
            }
            // This force opposes the leg's velocity and, unlike the other leg forces, is not
            // scaled by diminishing returns. Example: vij 4, vik 8 and speed 6 give num = 0.5.
            force = -(1 * a.legData.velocity.normalized) * a.movement.GetMovingTooFastForce() * num;
            Debug.DrawRay(a.forcePoint, force * 0.001f, Color.red);
        }

        return force;
    }

    private Vector3 MoveWhenNotMoving(Simulation.CubeLeg a)
    {
        Vector3 force = Vector3.zero;
        // An unsettled leg that is not stabilizing gets a constant push along swaggerDirection
        // rotated into the leg's transform.
        if (!a.legData.isGrounded && !a.legGraphics.Stabilizing)
        {
            force = (((a.T.rotation * a.swaggerDirection.normalized) * a.movement.GetSwaggerForce()) * a.diminishingReturns.diminishingReturnsValue);
            Debug.DrawRay(a.forcePoint, force * 0.001f, new Color(1f, 0.5f, 0f));
        }

        return force;
    }

    private void JumpForce(float a)
    {
        bool grounded = false;
        bool accepted = true;
        for (int i = 0; i < legs.Count; i++)
        {
            // Here grounded means at least one leg is snapped, and accepted means every leg's hold
            // has expired.
            grounded |= legs[i].legData.isSnapped;
            accepted &= legs[i].legData.IsHoldExpired();
        }
        if (!grounded)
        {
            if (jumpRequested && accepted)
            {
                jumpRequested = false;
                isGrounded = true;
                SetEnterTime();

                float v = 0;
                for (int i = 0; i < legs.Count; i++)
                {
                    v += legs[i].movement.GetJumpHeight();
                }
                // ApplyStep returns early when there are no legs, so legs.Count is at least 1
                // here.
                v /= legs.Count;

                // The launch speed that reaches height v under gravity g is sqrt(2vg). Example: v
                // = 2 and g = 9.81 give about 6.26, applied as a velocity change along the body's
                // up axis.
                var force = Mathf.Sqrt((2 * v * Physics.gravity.magnitude));
                body.AddForce(body.transform.up * force, ForceMode.VelocityChange);
            }
        }
        else if (!isGrounded)
        {
            // The timer runs only while a leg is snapped and isGrounded is false. When it reaches
            // zero, all legs are released.
            groundedTimer -= a;
            if (groundedTimer <= 0.0f)
            {
                for (int i = 0; i < legs.Count; i++)
                {
                    legs[i].legData.isSnapped = false;
                }
            }
        }
    }

    private void SetEnterTime()
    {
        groundedTimer = groundedTime;
        for (int i = 0; i < legs.Count; i++)
        {
            legs[i].legData.isSnapped = true;
        }
    }

    private void AutoRighting(float a)
    {
        int i;
        float num;
        int j;
        float stepSize;

        bool grounded = false;
        for (j = 0; j < legs.Count; j++)
        {
            // Righting applies only while no leg is held. Every held step stamps lastGroundedTime.
            if (legs[j].legData.IsHeld())
            {
                grounded = true;
                break;
            }
        }
        if (!grounded && body != null)
        {
            stepSize = Time.realtimeSinceStartup - lastGroundedTime;
            // Full strength lasts for autoRightingDuration after the last held step, then fades
            // out over autoRightingFadeTime. Example: 1.5 s after the last held step, strength is
            // 90 * (1 - 0.5) = 45, and from 2 s on nothing is applied.
            if (stepSize < (autoRightingDuration + autoRightingFadeTime))
            {
                Vector3 autorightningforce = Vector3.zero;
                Vector3 legendRotation = body.transform.localRotation.eulerAngles;
                legendRotation.y = 0.0f;
                // Pitch and roll are mapped to the range -180 to 180 so that tilting either way
                // gives a signed error. Yaw is ignored throughout.
                if (legendRotation.x > 180.0f)
                {
                    legendRotation.x -= 360.0f;
                }
                if (legendRotation.z > 180.0f)
                {
                    legendRotation.z -= 360.0f;
                }
                // Angular velocity is converted from radians to degrees per second in the body's
                // local frame, so it can be compared with angles in degrees.
                Vector3 legendAngularVelocity = Quaternion.Inverse(body.transform.rotation) * (body.angularVelocity * 57.29578f);
                legendAngularVelocity.y = 0.0f;
                Vector3 targetTorque = -legendRotation;
                Vector3 sqrs = Vector3.zero;
                num = autoRightingStrength;
                if (stepSize > autoRightingDuration)
                {
                    float deltaTime = stepSize - autoRightingDuration;
                    deltaTime = Mathf.Clamp01(deltaTime / autoRightingFadeTime);
                    num *= (1 - deltaTime);
                }
                // Damping grows as strength fades: p is 60/90 ≈ 0.67 at full strength and 60/45 ≈
                // 1.33 at half strength.
                float p = autoRightingDamping / num;
                Vector3 hej = legendAngularVelocity;
                for (i = 0; i < 3; i++)
                {
                    if (i != 1)
                    {
                        sqrs[i] = p;
                        hej[i] *= sqrs[i];
                        // Bang-bang control. If the scaled spin exceeds the remaining tilt, it
                        // brakes; otherwise it pushes toward level. Example: a 30° tilt and 60°/s
                        // spin at p 0.67 give 40 > 30, so it brakes.
                        if (Mathf.Abs(hej[i]) > Mathf.Abs(targetTorque[i]))
                        {
                            autorightningforce[i] = (-num * a) * Mathf.Sign(hej[i]);
                        }
                        else
                        {
                            autorightningforce[i] = (num * a) * Mathf.Sign(targetTorque[i]);
                        }
                    }
                }
                // The step is in degrees and is converted to radians, then applied as an angular
                // velocity change.
                body.AddRelativeTorque(autorightningforce * Mathf.Deg2Rad, ForceMode.VelocityChange);
                Debug.DrawLine(body.worldCenterOfMass, body.worldCenterOfMass + body.transform.up, Color.blue);
                Debug.DrawRay(body.worldCenterOfMass + body.transform.up, autorightningforce, Color.blue);
            }
        }
        else
        {
            lastGroundedTime = Time.realtimeSinceStartup;
        }
    }

    private void CheckMassChanged()
    {
        // Masses are compared after rounding, so 100.3 and 100.4 both give 100 and trigger no
        // recalculation.
        if (Mathf.RoundToInt(body.mass) != Mathf.RoundToInt(cachedMass))
        {
            CalculateWeightPerLeg();
        }
    }

    private void CalculateWeightPerLeg()
    {
        if (body != null)
        {
            cachedMass = body.mass;
            // Example: mass 120 on 4 legs gives 30 per leg, then each leg divides it by its
            // diminishing-returns scale for that leg count.
            float forceForEachLeg = cachedMass / legs.Count;
            for (int i = 0; i < legs.Count; i++)
            {
                Simulation.CubeLeg leg = legs[i];
                leg.legData.rotationSpeed = forceForEachLeg / leg.diminishingReturns.CalculateDiminishingReturnsScale(legs.Count);
            }
        }
    }
}
