/*
 * Sets a machine's angular drag from the aerofoils registered on it, and sums their lift and
 * weight capacity. AddAerofoil and RemoveAerofoil maintain the set. The alignment-rectifier calls
 * switch every aerofoil's functionals off and back on. PhysicsTick counts down a one-second timer
 * that triggers RecalculateAerofoilData, which averages drag and velocity settings, weights each
 * aerofoil by its flat distance to the centre of mass, and rebuilds the capacities. Between
 * recalculations, each physics step derives angular drag from those cached averages and the body's
 * current speed.
 */
using System.Collections.Generic;
using UnityEngine;
using Svelto.ES.Legacy;
using Svelto.Ticker;

/// <summary>
/// Modifies angular drag of Machine
/// </summary>
class AerofoilController : ComponentBase, IComponent, IPhysicallyTickable
{
	HashSet<CubeAerofoil> aerofoils = new HashSet<CubeAerofoil>();
	Rigidbody rigidBody;
	/// <summary>
	/// Read from the body once, when the first aerofoil is added. PhysicsTick rebuilds angularDrag
	/// from this value each step rather than from the current drag, so the extra drag does not
	/// accumulate.
	/// </summary>
	float baseAngularDrag;
	float averageAngularDragMax;
	float averageOptimumVelocity;
	float invOptimumVelocity;
	/// <summary>
	/// Starts at 1 while averageAngularDragMax starts at 0, so PhysicsTick adds no extra drag until
	/// the first recalculation.
	/// </summary>
	float aerofoilsForMaxAngularDrag = 1f;
	/// <summary>
	/// Starts at 0, so the first physics tick recalculates at once and later ticks recalculate
	/// every second.
	/// </summary>
	float recalculateTimer;
	float liftCapacity;
	float weightCapacity;
	bool functionalsEnabled = true;
	public float GetLiftCapacity()
	{
		return this.liftCapacity;
	}
	public void SetLiftCapacity(float value)
	{
		this.liftCapacity = value;
	}
	public float GetWeightCapacity()
	{
		return this.weightCapacity;
	}
	public void SetWeightCapacity(float value)
	{
		this.weightCapacity = value;
	}
	public void AlignmentRectifierStarted()
	{
		functionalsEnabled = false;
		this.UpdateFunctionalsEnabled();
	}
	public void AlignmentRectifierEnded()
	{
		functionalsEnabled = true;
		this.UpdateFunctionalsEnabled();
	}
	public void AddAerofoil(CubeAerofoil aerofoil)
	{
		if (rigidBody == null)
		{
			// The body of the first aerofoil added serves for all of them, and RemoveAerofoil
			// never clears it.
			rigidBody = aerofoil.RB;
			baseAngularDrag = Mathf.Abs(rigidBody.angularDrag);
		}
		aerofoils.Add(aerofoil);
		// A new aerofoil takes the current state, so one added during alignment rectification
		// stays disabled.
		aerofoil.SetFunctionalsEnabled(functionalsEnabled);
	}
	public void RemoveAerofoil(CubeAerofoil aerofoil)
	{
		aerofoils.Remove(aerofoil);
	}
	void UpdateFunctionalsEnabled()
	{
		foreach (CubeAerofoil current in aerofoils)
		{
			current.SetFunctionalsEnabled(functionalsEnabled);
		}
	}
	void RecalculateAerofoilData()
	{
		if (rigidBody == null)
		{
			return;
		}
		float totalDistanceToCOM = 0f;
		float totalInvCOMRatio = 0f;
		this.SetLiftCapacity(0f);
		this.SetWeightCapacity(0f);
		averageAngularDragMax = 0f;
		averageOptimumVelocity = 0f;
		invOptimumVelocity = 0f;
		aerofoilsForMaxAngularDrag = 0f;
		int wingCount = 0;
		int otherCount = 0;
		foreach (CubeAerofoil current in aerofoils)
		{
			totalDistanceToCOM += current.FlatDistanceToCOM();
			if (current.iAmAWing)
			{
				wingCount++;
			}
			else
			{
				otherCount++;
			}
			averageAngularDragMax += current.angularDragMax;
			averageOptimumVelocity += current.optimumVelocity;
			this.aerofoilsForMaxAngularDrag += current.numAerofoilsForMaxAngularDrag;
		}
		float invTotalDistance = 1f / totalDistanceToCOM;
		foreach (CubeAerofoil current2 in aerofoils)
		{
			// Each aerofoil's share of the summed distance: distances 1, 1 and 2 give COMRatio
			// 0.25, 0.25 and 0.5, and raw inverses 0.75, 0.75 and 0.5.
			current2.COMRatio = current2.FlatDistanceToCOM() * invTotalDistance;
			current2.invCOMRatio = 1f - current2.COMRatio;
			totalInvCOMRatio += current2.invCOMRatio;
			if (current2.iAmAWing)
			{
				// Wings add carrying mass scaled by their diminishing-returns curve at the wing
				// count. Other aerofoils add to weight capacity with an extra horizontal scale,
				// evaluated at the non-wing count.
				this.SetLiftCapacity(this.GetLiftCapacity() + current2.maxCarryingMass * current2.verticalDiminishingReturns.CalculateDiminishingReturnsScale(wingCount));
			}
			else
			{
				this.SetWeightCapacity(this.GetWeightCapacity() + current2.maxCarryingMass * current2.horizontalCarryingMassScale * current2.horizontalDiminishingReturns.CalculateDiminishingReturnsScale(otherCount));
			}
		}
		float invTotalInvCOMRatio = 1f / totalInvCOMRatio;
		foreach (CubeAerofoil current3 in aerofoils)
		{
			// Normalised so the inverses sum to 1: in the example above the raw sum is 2, giving
			// 0.375, 0.375 and 0.25.
			current3.invCOMRatio = totalInvCOMRatio > 0f ? current3.invCOMRatio * invTotalInvCOMRatio : 1f;
		}
		if (aerofoils.Count > 0f)
		{
			averageAngularDragMax /= aerofoils.Count;
			averageOptimumVelocity /= aerofoils.Count;
			this.invOptimumVelocity = 1f / averageOptimumVelocity;
			this.aerofoilsForMaxAngularDrag /= aerofoils.Count;
		}
	}
	public void PhysicsTick(float deltaTime)
	{
		this.UpdateRecalculationTimer(deltaTime);
		if (rigidBody != null)
		{
			float ratio;
			if (aerofoilsForMaxAngularDrag > 0f)
			{
				ratio = Mathf.Clamp01(aerofoils.Count / aerofoilsForMaxAngularDrag);
			}
			else
			{
				ratio = 0f;
			}
			// If the average maximum is below the base drag, the extra drag is zero rather than
			// negative. Example: base 0.5, average max 2, and 3 aerofoils of 6 needed gives ratio
			// 0.5 and extra 0.75. At speed 10 with optimum 20, drag is 0.5 + 0.05 × 10 × 0.75 =
			// 0.875, and it stops rising at the optimum speed.
			float extraDrag = (Mathf.Max(averageAngularDragMax, baseAngularDrag) - baseAngularDrag) * ratio;
			rigidBody.angularDrag = baseAngularDrag + invOptimumVelocity * Mathf.Min(rigidBody.velocity.magnitude, averageOptimumVelocity) * extraDrag;
		}
	}
	private void UpdateRecalculationTimer(float deltaTime)
	{
		recalculateTimer -= deltaTime;
		if (recalculateTimer <= 0f)
		{
			// A call that returns early because no body is known still resets the timer, so data
			// may first be computed up to a second after the first aerofoil arrives.
			this.RecalculateAerofoilData();
			recalculateTimer = 1f;
		}
	}
}
