/// <summary>
/// Exposes a mech leg's movement tuning, read through the leg's movement data and movement state
/// captured at construction. Height, speed, turn, bob-height and crouch values are returned
/// unchanged. Every force getter multiplies its tuned force by the state's Speed. Only the jump
/// height is multiplied by the scale, which starts at 1 and can be changed with SetScale.
/// </summary>
sealed class MechLegTuning
{
    public MechLegTuning(Simulation.CubeMechLeg leg)
    {
        _moveState = leg.legData;
        _movement  = leg.legMovement;
        // With the scale at 1, GetJumpHeight returns the raw tuned jump height until SetScale is
        // called.
        SetScale(1f);
    }

    public float GetScale()
    {
        return _scale;
    }

    public void SetScale(float scale)
    {
        _scale = scale;
    }

    public float GetIdealHeight()
    {
        return _movement.idealHeight;
    }

    public float GetIdealCrouchingHeight()
    {
        return _movement.idealCrouchingHeight;
    }

    public float GetIdealHeightRange()
    {
        return _movement.idealHeightRange;
    }

    public float GetJumpHeight()
    {
        // For example, a jumpHeight of 2 at scale 1.5 gives 3. No other getter applies the scale.
        return _movement.jumpHeight * GetScale();
    }

    public float GetIdealSlideHeight()
    {
        return _movement.idealSlideHeight;
    }

    public float GetMaxUpwardsForce()
    {
        // Speed is read from the stored state on each call, so a Speed of 0.5 with maxUpwardsForce
        // 100 gives 50. The other force getters follow the same pattern.
        return _moveState.Speed * _movement.maxUpwardsForce;
    }

    public float GetMaxBobForce()
    {
        return _moveState.Speed * _movement.maxBobForce;
    }

    public float GetMaxLateralForce()
    {
        return _moveState.Speed * _movement.maxLateralForce;
    }

    public float GetMaxDampingForce()
    {
        return _moveState.Speed * _movement.maxDampingForce;
    }

    public float GetMaxStoppedForce()
    {
        return _moveState.Speed * _movement.maxStoppedForce;
    }

    public float GetMovingTooFastForce()
    {
        return _moveState.Speed * _movement.movingTooFastForce;
    }

    public float GetUpwardsDampingForce()
    {
        return _moveState.Speed * _movement.upwardsDampingForce;
    }

    public float GetLateralDampForce()
    {
        return _moveState.Speed * _movement.lateralDampForce;
    }

    public float GetSwaggerForce()
    {
        return _moveState.Speed * _movement.swaggerForce;
    }

    /// <summary>
    /// Speed and turn limits are returned as tuned; neither Speed nor the scale touches them.
    /// </summary>
    public float GetMaxLateralSpeed()
    {
        return _movement.maxLateralSpeed;
    }

    public float GetMaxWorkingSpeed()
    {
        return _movement.maxWorkingSpeed;
    }

    public float GetMaxTurnRate()
    {
        return _movement.maxTurnRate;
    }

    public float GetTurnAcceleration()
    {
        return _movement.turnAcceleration;
    }

    public float GetTurningDrift()
    {
        return _movement.turningDrift;
    }

    public float GetMaxBobHeight()
    {
        return _movement.maxBobHeight;
    }

    public float GetInAirTurnAmount()
    {
        return _movement.inAirTurnAmount;
    }

    public float GetCrouchingSpeedScale()
    {
        return _movement.crouchingSpeedScale;
    }

    CubeMoveState                    _moveState;
    Simulation.MechLegMovementData   _movement;
    float                            _scale;
}
