/*
 * Turns a machine's control input into rotor animation and sound. Each Tick reads MachineControl
 * into the six Move flags and reduces them to an intensity from 0 to about 1. It passes intensity
 * and forward/backward state to the rotor animator and audio controller, then ticks both.
 * Registered rotors are split into down-facing and other lists, and subclasses can override the
 * empty PhysicsTick and OnRotorsChanged hooks.
 */
using System.Collections.Generic;
using UnityEngine;
using Simulation;
using Svelto.Ticker;

class MachineDriver : IPhysicallyTickable, ITickable
{
	public bool MoveUp;
	public bool MoveDown;
	public bool MoveRight;
	public bool MoveLeft;
	public bool MoveForward;
	public bool MoveBackward;
	protected List<CubeRotor> DownFacingRotors = new List<CubeRotor>();
	protected List<CubeRotor> OtherRotors = new List<CubeRotor>();
	CubeRotorAnimator rotorForces;
	RotorAudioController rotorAudio;
	protected Rigidbody VehicleBody;
	private float inputIntensity;
	/// <summary>
	/// ReadMachineInput reads this on every Tick, so it must be assigned before the first Tick.
	/// </summary>
	protected IMachineControl MachineControl;
	public MachineDriver(GameObject machineObject)
	{
		VehicleBody = machineObject.GetComponentInChildren<Rigidbody>();
		rotorForces = new CubeRotorAnimator(this, VehicleBody);
		rotorAudio = new RotorAudioController(VehicleBody);
	}
	public virtual void Tick(float deltaTime)
	{
		this.ReadMachineInput();
		this.UpdateInputIntensity();
		rotorForces.SetTargetRate(inputIntensity);
		rotorAudio.SetVolume(inputIntensity);
		rotorAudio.SetMovingForward(this.MoveForward);
		rotorAudio.SetMovingBackward(this.MoveBackward);
		rotorForces.Tick(deltaTime);
		rotorAudio.Tick(deltaTime);
	}
	public virtual void PhysicsTick(float deltaTime)
	{
	}
	public void RegisterRotor(CubeRotor rotor)
	{
		rotor.rotorData.Blocked = false;
		// A default face counts as down-facing, as does CubeFace.Down.
		rotor.rotorData.Down = (rotor.rotorData.face == default(CubeFace) || rotor.rotorData.face == CubeFace.Down);
		if (rotor.rotorData.Down)
		{
			DownFacingRotors.Add(rotor);
		}
		else
		{
			OtherRotors.Add(rotor);
		}
		rotorForces.AddRotor(rotor);
		rotorAudio.AddRotor(rotor);
		this.OnRotorsChanged();
	}
	public void UnregisterRotor(CubeRotor rotor)
	{
		DownFacingRotors.Remove(rotor);
		OtherRotors.Remove(rotor);
		rotorForces.RemoveRotor(rotor);
		rotorAudio.RemoveRotor(rotor);
		this.OnRotorsChanged();
	}
	protected virtual void OnRotorsChanged()
	{
	}
	protected virtual void ReadMachineInput()
	{
		// Pressing up and down together cancels to neither.
		if (MachineControl.moveUpwards != MachineControl.moveDown)
		{
			this.MoveUp = MachineControl.moveUpwards;
			this.MoveDown = MachineControl.moveDown;
		}
		else
		{
			this.MoveUp = (this.MoveDown = false);
		}
		// Axis values within ±0.01 count as no input.
		this.MoveRight = (MachineControl.horizontalAxis > 0.01f);
		this.MoveLeft = (MachineControl.horizontalAxis < -0.01f);
		this.MoveForward = (MachineControl.forwardAxis > 0.01f);
		this.MoveBackward = (MachineControl.forwardAxis < -0.01f);
	}
	private void UpdateInputIntensity()
	{
		inputIntensity = 0f;
		if (MoveUp != MoveDown)
		{
			this.inputIntensity += 1f;
		}
		if (MoveRight != MoveLeft)
		{
			this.inputIntensity += 1f;
		}
		if (MoveForward != MoveBackward)
		{
			this.inputIntensity += 1f;
		}
		// Each axis with exactly one direction active adds a third: up plus forward gives 2 ×
		// 0.333333 = 0.666666, and all three give 0.999999.
		inputIntensity *= 0.333333f;
	}
}
