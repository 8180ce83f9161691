/*
 * Shared ground-contact logic for mech legs. It keeps the leg list, mirrors every add and remove
 * into a LegGaitController, and sets each leg's foot target from raycasts. UpdateLegVelocity
 * stores a leg's velocity in StartPosition and its speed in Drag. UpdateLegTarget uses those
 * values to lean its ray along the stride and, if that ray finds nothing, tries a downhill ray. A
 * hit counts only against a surface facing the ray. UpdateLegStates then sorts the surface by
 * slope into flat, steep or too steep, and AssignPoints moves the target unless the leg is
 * stalled.
 */
using UnityEngine;

internal abstract class LegControllerBase
{

    protected LegGaitController LegSystem;

    protected System.Collections.Generic.List<Simulation.CubeMechLeg> Legs = new System.Collections.Generic.List<Simulation.CubeMechLeg>();

    protected TargetViewRegistry TargetProvider;

    protected Rigidbody Body;

    protected bool IsSuspended;

    protected float LegSpeed;

    protected float StepThreshold = 0.6f;

    protected int GroundLayers = PhysicsLayers.GroundMask;

    private int targetId;

    /// <summary>
    /// Reused for every ground probe together with the one-slot hit buffer, so ProbeGroundBelow
    /// creates no new query per call and reads only the first buffer entry.
    /// </summary>
    private HitCollector.HitQuery raycastResult = new HitCollector.HitQuery();

    private HitResult[] resultHitBuffer = new HitResult[1];

    public LegControllerBase(Rigidbody mech, TargetViewRegistry mapConnection)
    {
        this.Body = mech;
        this.TargetProvider = mapConnection;
        // The gait controller is built on the body's GameObject, so Body must be non-null here.
        this.LegSystem = new LegGaitController(this.Body.gameObject);
    }

    public abstract void UpdateLegs(float delta);

    public abstract void PostUpdateLegs(float delta);

    public virtual void AddLeg(Simulation.CubeMechLeg leg)
    {
        // New legs are marked not moving before they are handed to the gait controller.
        leg.legData.IsMoving = false;
        this.Legs.Add(leg);
        this.LegSystem.AddLeg(leg);
    }

    public virtual void RemoveLeg(Simulation.CubeMechLeg leg)
    {
        this.Legs.Remove(leg);
        this.LegSystem.RemoveLeg(leg);
    }

    public void SetTargetId(int number)
    {
        this.targetId = number;
    }

    public virtual void OnReset()
    {
    }

    protected void TickLegs(float gravity)
    {
        this.LegSystem.UpdateLegs(gravity);
    }

    /// <summary>
    /// Velocity is the change in position since the last call, divided by delta. For example,
    /// moving 0.2 units with delta 0.02 gives a speed of 10 in Drag. delta must be non-zero.
    /// OriginPosition is then updated so the next call measures from here.
    /// </summary>
    protected void UpdateLegVelocity(Simulation.CubeMechLeg leg, float delta)
    {
        CubeMoveState data = leg.legData;
        data.StartPosition = (leg.position - data.OriginPosition) / delta;
        data.Drag = data.StartPosition.magnitude;
        data.OriginPosition = leg.position;
    }

    protected void ProbeGroundBelow(Simulation.CubeMechLeg leg)
    {
        CubeMoveState data;
        // The ray starts one collider diameter below the leg along its down axis. The leg's own
        // grid cell is passed in as the position to ignore.
        float legRadiusWithallowance = leg.colliders[0].radius * 2.0f;

        Vector3 rayStart = leg.position + leg.down * legRadiusWithallowance;

        Byte3 ignoreLocalPosition = (Byte3)VoxelMath.ToGridCell(leg.transform.localPosition, TargetType.Player);

        this.raycastResult.Initialize(rayStart, this.Body, leg.position, leg.down, leg.maxLegLength, this.TargetProvider.GetView(TargetType.Player, this.targetId), TargetType.Player, ignoreLocalPosition);

        int hitCount = HitCollector.CollectHits(this.raycastResult, this.resultHitBuffer);

        // On a hit, the target takes the height of the hit voxel but is meant to keep the leg's
        // own x and z, and footPosition is set from it. With no hit, IsFlipped is cleared.
        if (hitCount > 0)
        {
            data = leg.legData;
            data.IsFlipped = true;
            data.TargetPosition = VoxelMath.GetWorldPosition(this.resultHitBuffer[0].hitInfo.voxel, this.Body, TargetType.Player);
            data.TargetPosition.Set(leg.position.x, data.TargetPosition.y, leg.position.z);
            leg.footPosition = data.TargetPosition;
        }
        else
        {
            leg.legData.IsFlipped = false;
        }
    }

    /// <summary>
    /// Suspended legs are skipped. Otherwise it casts twice the leg length along the leg's down
    /// axis, or toward Offset when the leg is locked and not visible. On a flat or steep hit
    /// (IsHighlighted or IsSelected) it records the normal in Pivot and the distance in
    /// DistanceLimit. Steep or hidden legs also move TargetPosition and Offset to the hit point,
    /// and hidden legs move their graphics there as well.
    /// </summary>
    protected void ProbeStepSurface(Simulation.CubeMechLeg leg, float delta)
    {
        if (!this.IsSuspended)
        {
            RaycastHit hit;

            CubeMoveState data = leg.legData;

            Vector3 raycastDirection = leg.down;

            if (data.IsLocked && !data.IsVisible)
            {
                raycastDirection = data.Offset - leg.forcePoint;
            }

            bool foundHit = this.CastLegGround(leg.position, raycastDirection, leg.maxLegLength * 2.0f, out hit);
            if (foundHit)
            {
                if (data.IsHighlighted || data.IsSelected)
                {
                    data.Pivot = hit.normal;

                    data.DistanceLimit = Vector3.Distance(leg.position, hit.point);

                    if (data.IsSelected || leg.isHidden)
                    {
                        if (leg.isHidden)
                        {
                            leg.legGraphics.LocalPosition = hit.point;
                        }

                        data.TargetPosition = hit.point;
                        data.Offset = hit.point;
                    }

                    return;
                }
            }
        }
    }

    protected void UpdateLegTarget(Simulation.CubeMechLeg leg, float delta)
    {
        float maxDistance = leg.maxLegLength;

        CubeMoveState data = leg.legData;

        if (!this.IsSuspended)
        {
            // The straight ray starts one collider radius below the leg and its reach shrinks by
            // the same radius, so along a unit down axis it still ends maxLegLength from the leg.
            float legRadiusWithAllowance = leg.colliders[0].radius;
            Vector3 rayOrigin = leg.position + leg.down * legRadiusWithAllowance;
            maxDistance -= legRadiusWithAllowance;
            Vector3 rayDirection = leg.down;
            // Speed as a fraction of the leg's max lateral speed, clamped to 0..1. For example,
            // Drag 3 with a max of 6 gives 0.5. This fraction scales both the stride lean below
            // and the downhill tilt.
            float percentFromPosition = Mathf.Clamp01(data.Drag / leg.movement.GetMaxLateralSpeed());
            if (!data.IsLocked)
            {
                // Unlocked legs moving faster than 0.1 lean the ray toward their velocity by
                // validLegRadius * 0.5 * percentageOfForwardStride, scaled by the speed fraction.
                if (Mathf.Abs(data.Drag) > 0.1f)
                {
                    rayDirection += (data.StartPosition.normalized * (leg.validLegRadius * 0.5f * leg.percentageOfForwardStride)) * percentFromPosition;
                }
            }

            {
                bool validHit = this.CastLegRay(leg, rayOrigin, rayDirection, maxDistance, delta);
                if (validHit)
                {
                    return;
                }
            }

            // This is for raycast when moving downhill

            if (Vector3.Angle(Vector3.down, leg.down) < 70.0f)
            {
                // Only reached when the leg's down axis is within 70 degrees of world down. The
                // velocity, with its part along leg.forward removed, is crossed with leg.down to
                // form the rotation axis. leg.down is then turned about that axis by 45 degrees at
                // full speed, or 22.5 degrees at half speed.
                float downhillDotForward = Vector3.Dot(leg.forward, data.StartPosition);
                Vector3 downhillAdjustedForward = data.StartPosition - leg.forward * downhillDotForward;
                Quaternion downhillForwardRotation = Quaternion.AngleAxis(45.0f * percentFromPosition, Vector3.Cross(downhillAdjustedForward.normalized, leg.down));
                Vector3 downhillForward = downhillForwardRotation * leg.down;

                {
                    bool validHit = this.CastLegRay(leg, rayOrigin, downhillForward, maxDistance, delta);
                    if (validHit)
                    {
                        return;
                    }
                }
            }
        }

        // Reached when the leg is suspended or when neither cast returned true. The leg is then
        // marked not held and not dirty.
        data.SetHeld(false);
        data.SetDirty(false);
    }

    /// <summary>
    /// Any hit refreshes the slope flags first. The contact is taken only if the surface is flat
    /// (IsHighlighted) or the leg was already held, so a steep surface can keep a held foot but
    /// cannot catch a free one.
    /// </summary>
    private bool CastLegRay(Simulation.CubeMechLeg leg, Vector3 rayOrigin, Vector3 rayDirection, float maxDistance, float delta)
    {
        RaycastHit hit;

        CubeMoveState data = leg.legData;

        bool foundHit = this.CastLegGround(rayOrigin, rayDirection, maxDistance, out hit);
        if (foundHit)
        {
            this.UpdateLegStates(leg, hit);

            if (data.IsHighlighted || data.GetHeld())
            {
                this.StopExtraSounds(leg);
                this.RollingState(leg);
                this.AssignPoints(leg, hit, delta);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Requires both a physics hit on GroundLayers and a surface that passes IsValidHit.
    /// </summary>
    private bool CastLegGround(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
    {
        if (Physics.Raycast(origin, direction, out hit, maxDistance, this.GroundLayers) && this.IsValidHit(hit, direction))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A leg is stalled when it is locked and its drift is within the given distance. The drift is
    /// footPosition minus TargetPosition plus one frame of velocity, and the squared lengths are
    /// compared to avoid a square root.
    /// </summary>
    private bool LegStall(Simulation.CubeMechLeg leg, Vector3 rayOrigin, float velocityMagnitude, float delta)
    {
        CubeMoveState data = leg.legData;

        Vector3 oldFootPosition = leg.footPosition - data.TargetPosition + data.StartPosition * delta;

        if (data.IsLocked && oldFootPosition.sqrMagnitude <= velocityMagnitude * velocityMagnitude)
        {
            return true;
        }

        return false;
    }

    private bool IsValidHit(RaycastHit hit, Vector3 rayDirection)
    {
        // For a unit direction, a dot below 0.0866 means the normal is more than 85 degrees from
        // the ray. Surfaces facing the ray or grazing it pass; back faces fail.
        float dotProduct = Vector3.Dot(hit.normal, rayDirection);

        bool isValidHit = dotProduct < 0.08660254f; // cosine of 85 degree angle

        if (!isValidHit)
        {
            return false;
        }

        float angle = Vector3.Angle(Vector3.forward, hit.normal);

        return dotProduct < 0.08660254f; // cosine of 85 degree angle
    }

    /// <summary>
    /// A steep contact first detaches the leg and stores its reversed velocity. While the leg is
    /// detached and not visible, a steep contact makes it visible once the current velocity has
    /// turned at least 90 degrees from the velocity at detach (dot with its negation &gt;= 0). A
    /// flat contact reattaches it instead.
    /// </summary>
    private void RollingState(Simulation.CubeMechLeg leg)
    {
        CubeMoveState data = leg.legData;

        if (!data.IsDetached && data.IsSelected)
        {
            data.IsDetached = true;
            data.Velocity = -data.StartPosition;
        }
        else if (data.IsDetached && !data.IsVisible)
        {
            if (data.IsSelected)
            {
                float angle = Vector3.Dot(data.Velocity, data.StartPosition);
                if (angle >= 0.0f)
                {
                    data.IsVisible = true;
                }
            }
            else if (data.IsHighlighted)
            {
                data.IsDetached = false;
            }
        }
    }

    private void UpdateLegStates(Simulation.CubeMechLeg leg, RaycastHit hit)
    {
        CubeMoveState data = leg.legData;

        float angleFromUpwardVector = Vector3.Dot(Vector3.up, hit.normal);

        // The clamp keeps Acos defined when rounding pushes the dot just past ±1.
        angleFromUpwardVector = Mathf.Clamp(angleFromUpwardVector, -1, 1);

        float radians = Mathf.Acos(angleFromUpwardVector);

        float angle = radians * Mathf.Rad2Deg;

        // A slope below 60 degrees, or below 55 once the leg is visible, is flat and clears
        // selected and visible. Below 80 is steep. Anything steeper clears every flag, including
        // held. For example, a 58 degree slope is flat for a leg that is not visible but steep for
        // a visible one.
        float idleAngleThreshold = 60.0f;

        if (data.IsVisible)
        {
            idleAngleThreshold -= 5f;
        }

        if (angle < idleAngleThreshold)
        {
            data.IsHighlighted = true;
            data.IsSelected = false;
            data.IsVisible = false;
        }
        else if (angle < 80)
        {
            data.IsHighlighted = false;
            data.IsSelected = true;
        }
        else
        {
            data.IsHighlighted = false;
            data.IsSelected = false;
            data.SetHeld(false);
            data.IsVisible = false;
        }
    }

    /// <summary>
    /// Runs before AssignPoints sets held, so these effects apply on the frame a leg that was not
    /// held takes contact. They zero the graphics Magnitude, mark the leg dirty, and also set the
    /// graphics Left flag when the leg lands with velocity·up below -2.
    /// </summary>
    private void StopExtraSounds(Simulation.CubeMechLeg leg)
    {
        CubeMoveState data = leg.legData;

        if (!data.GetHeld())
        {
            leg.legGraphics.Magnitude = 0.0f;
            data.SetDirty(true);
        }

        float downwardVelocityDot = Vector3.Dot(data.StartPosition, Vector3.up);

        if (!data.GetHeld() && downwardVelocityDot < -2.0f)
        {
            leg.legGraphics.Left = true;
        }
    }

    /// <summary>
    /// Marks the leg held and stores the hit normal in LastPosition. The target moves to the hit
    /// point when the graphics state is Up and not Back, or when the leg is not stalled. Locked
    /// legs also copy the new target into Offset.
    /// </summary>
    private void AssignPoints(Simulation.CubeMechLeg leg, RaycastHit hit, float delta)
    {
        CubeMoveState data = leg.legData;

        data.SetHeld(true);

        data.LastPosition = hit.normal;

        if (leg.legGraphics.Up && !leg.legGraphics.Back || !this.LegStall(leg, hit.point, leg.validLegRadius * 0.5f, delta))
        {
            data.TargetPosition = hit.point;
            if (data.IsLocked)
            {
                data.Offset = data.TargetPosition;
            }
        }
    }
}
