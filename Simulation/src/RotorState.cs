/*
 * Mutable per-rotor record of face flags, cached local and world positions with the velocities
 * derived from them, and a value whose scaled form is the value divided by Scale, which starts at
 * 1.
 */
using UnityEngine;

internal sealed class RotorState
{
	public bool Up;

	public bool Down;

	public bool Front;

	public bool Back;

	public bool Right;

	public bool Left;

	public bool Stabilizing;

	public bool Blocked;

	public int Index;

	public Vector3 LocalVelocity;

	public Vector3 LocalPosition;

	public float Magnitude;

	public float Value;

	public Vector3 WorldPosition;

	public float Scale = 1f;

	public CubeFace face;

	public Vector3 worldVelocity;

	public bool directionalSpinEnabled;

	public bool dirOfSpinCCW;

	public RotorState()
	{
	}

	public float GetScaledValue()
	{
		return Value / Scale;
	}
}
