/*
 * In Awake, copies the wheel-handling values set in the inspector into static settings on
 * WheelDriveController. These settings are shared by everything that reads them, so if several of
 * these components exist, the one whose Awake runs last decides the values.
 */
using UnityEngine;

public sealed class WheelManagerData : MonoBehaviour
{
	public InterpollationCurve torqueCurveType = InterpollationCurve.InverseSquare;
	public InterpollationCurve accelerationCurveType = InterpollationCurve.FastIncrease;
	public float differentialScalerMinSpeed = -0.1f;
	/// <summary>
	/// This field has no initializer, so it is 0 unless it is set in the inspector.
	/// </summary>
	public float differentialScalerMaxSpeed;
	public float maxSteeringReduction = 0.6f;
	public float suspensionHeightReduction = 2f;
	public float steeringSpeed = 100f;
	public float maxSteeringAngle = 25f;
	
	private void Awake()
	{
		// Unity runs Awake before any Start, so these values are in place before other components'
		// Start methods run.
		WheelDriveController.TorqueCurve = this.torqueCurveType;
		WheelDriveController.ThrottleCurve = this.accelerationCurveType;
		WheelDriveController.LowSpeedTorqueScale = this.differentialScalerMinSpeed;
		WheelDriveController.HighSpeedTorqueScale = this.differentialScalerMaxSpeed;
		WheelDriveController.SteerGripFactor = this.maxSteeringReduction;
		WheelDriveController.DefaultLoadScale = this.suspensionHeightReduction;
		WheelDriveController.SteerRate = this.steeringSpeed;
		WheelDriveController.MaxSteerAngle = this.maxSteeringAngle;
	}
}
