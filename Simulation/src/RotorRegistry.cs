/*
 * Takes a rotor to the driver of the machine it sits on, and back off it. A registry that can't
 * place the rotor yet answers false, and the rotor tries again on its next enable.
 */
using Simulation;

internal interface RotorRegistry
{
	bool TryForwardRotor(CubeRotor rotor);

	void ApplyRotor(CubeRotor rotor);
}
