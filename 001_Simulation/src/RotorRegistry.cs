/*
 * Hands each rotor to the driver of the machine it sits on. A rotor that comes before its
 * machine's driver is refused and tries again on its next enable.
 */
using System.Collections.Generic;
using Simulation;
using UnityEngine;

internal sealed class RotorRegistry
{
	Dictionary<Rigidbody, MachineDriver> _drivers = new Dictionary<Rigidbody, MachineDriver>();

	public void RegisterDriver(Rigidbody body, MachineDriver driver)
	{
		_drivers[body] = driver;
	}

	public bool TryForwardRotor(CubeRotor rotor)
	{
		MachineDriver driver;
		Rigidbody body = rotor.GetComponentInParent<Rigidbody>();
		if (body == null || !_drivers.TryGetValue(body, out driver))
		{
			return false;
		}
		driver.RegisterRotor(rotor);
		return true;
	}

	public void ApplyRotor(CubeRotor rotor)
	{
		MachineDriver driver;
		Rigidbody body = rotor.GetComponentInParent<Rigidbody>();
		if (body != null && _drivers.TryGetValue(body, out driver))
		{
			driver.UnregisterRotor(rotor);
		}
	}
}
