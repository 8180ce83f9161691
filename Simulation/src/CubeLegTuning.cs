/// <summary>
/// Reads a leg cube's movement data, scaling the forces by the leg's rotation speed, the share of
/// the machine's mass the leg carries.
/// </summary>
sealed class CubeLegTuning
{
    public CubeLegTuning(Simulation.CubeLeg leg)
    {
        _moveState = leg.legData;
        _movement  = leg.legMovement;
    }

    public float GetSpeed()
    {
        return _movement.maxLateralSpeed;
    }

    public float GetMaxSpeed()
    {
        return _movement.maxWorkingSpeed;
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
        return _movement.jumpHeight;
    }

    public float GetMaxUpwardsForce()
    {
        return _moveState.rotationSpeed * _movement.maxUpwardsForce;
    }

    public float GetMaxBobForce()
    {
        return _moveState.rotationSpeed * _movement.maxBobForce;
    }

    public float GetMaxLateralForce()
    {
        return _moveState.rotationSpeed * _movement.maxLateralForce;
    }

    public float GetMaxDampingForce()
    {
        return _moveState.rotationSpeed * _movement.maxDampingForce;
    }

    public float GetMaxStoppedForce()
    {
        return _moveState.rotationSpeed * _movement.maxStoppedForce;
    }

    public float GetMovingTooFastForce()
    {
        return _moveState.rotationSpeed * _movement.movingTooFastForce;
    }

    public float GetUpwardsDampingForce()
    {
        return _moveState.rotationSpeed * _movement.upwardsDampingForce;
    }

    public float GetLateralDampForce()
    {
        return _moveState.rotationSpeed * _movement.lateralDampForce;
    }

    public float GetSwaggerForce()
    {
        return _moveState.rotationSpeed * _movement.swaggerForce;
    }

    public float GetMaxLateralSpeed()
    {
        return _movement.maxLateralSpeed;
    }

    public float GetMaxWorkingSpeed()
    {
        return _movement.maxWorkingSpeed;
    }

    FaceRotationTracker              _moveState;
    Simulation.MechLegMovementData   _movement;
}
