/*
 * Moves a vector towards a target each step using a damping constant worked out once from the step
 * length and a settling time. It caps either the vector's length or the rate of its gap to the
 * target, and raises a settled event when the target and the motion are both near zero.
 */
using UnityEngine;

sealed class MotionDamper
{
   /// <summary>
   /// Synchronized locks this instance while the listener list changes.
   /// </summary>
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
   public void AddSettledListener(System.Action a) { _onArrival += a; }
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
   public void RemoveSettledListener(System.Action a) { _onArrival -= a; }

   /// <summary>
   /// The constant is (1 - 0.01^(dt / accelerationTime)) / dt. Example: dt 0.02 and
   /// accelerationTime 0.2 give 0.01^0.1 ≈ 0.631, so the constant ≈ 18.45, and maxMagnitude 10
   /// gives a maximum acceleration ≈ 184.5.
   /// </summary>
   public MotionDamper(float maxMagnitude, float accelerationTime, float dt)
   {
      _maxMagnitude = maxMagnitude;
      _dampedConstant = (1f - Mathf.Pow(.01f, dt / accelerationTime)) / dt;
      _maxAcceleration = _maxMagnitude * _dampedConstant;
   }

   public float GetDecayFactor() { return _dampedConstant; }

   /// <summary>
   /// Keeps the damping constant and rescales only the acceleration cap.
   /// </summary>
   public void SetMaxSpeed(float inputMagnitude)
   { 
      _maxMagnitude = inputMagnitude;
      _maxAcceleration = _maxMagnitude * _dampedConstant;
   }

   public float GetMaxSpeed() { return _maxMagnitude; }

   public void SetAnchorPosition(Vector3 objective)
   {
      _staticObjective = objective;
   }

   /// <summary>
   /// When the current vector is longer than the target, it is first clamped to the maximum length,
   /// and the new gap becomes the old gap times constant × dt. Otherwise the gap is kept unless its
   /// rate exceeds the acceleration cap, in which case it shrinks to cap × dt, about 3.69 with the
   /// numbers above.
   /// </summary>
   public Vector3 ComputeNextPosition(Vector3 transitoryPos, Vector3 finalPos, float dt)
   {
      if (transitoryPos.sqrMagnitude > finalPos.sqrMagnitude)
      {
         if (transitoryPos.sqrMagnitude > _maxMagnitude * _maxMagnitude)
         {
            transitoryPos.Normalize();
            transitoryPos.x *= _maxMagnitude;
            transitoryPos.y *= _maxMagnitude;
            transitoryPos.z *= _maxMagnitude;
         }
         Vector3 t = (finalPos - transitoryPos) * -_dampedConstant;
         transitoryPos = finalPos + t * dt;
      }
      else
      {
         Vector3 v = transitoryPos - finalPos;
         v /= dt;
         if (v.sqrMagnitude > _maxAcceleration * _maxAcceleration)
         {
            v.Normalize();
            v.x *= _maxAcceleration;
            v.y *= _maxAcceleration;
            v.z *= _maxAcceleration;
            transitoryPos = finalPos + v * dt;
         }
      }

      // The settled event fires on every call where the target is under a hundredth of the maximum
      // length and the gap rate is small, not just the first.
      if (finalPos.sqrMagnitude < _maxMagnitude * .01f * ( _maxMagnitude * .01f ))
      {
         if ((transitoryPos - finalPos).sqrMagnitude / ( dt * dt ) < 0.031091202f)
         {
            _onArrival();
         }
      }
      return transitoryPos;
   }

   /// <summary>
   /// Returns the offset from the anchor scaled by the negative damping constant; the anchor is the
   /// zero vector until it is set.
   /// </summary>
   public Vector3 GetSpringForce(Vector3 transitoryPos)
   {
      Vector3 deltaPos = transitoryPos - _staticObjective;
      Vector3 result = deltaPos * -_dampedConstant;
      return result;
   }

   static void OnNeverDoThis() { }

   float                   _maxMagnitude;
   float                   _maxAcceleration;
   float                   _dampedConstant;
   Vector3                 _staticObjective;
   /// <summary>
   /// Starting from a static no-op means raising the event with no listeners does not throw.
   /// </summary>
   event System.Action     _onArrival = OnNeverDoThis;
}
