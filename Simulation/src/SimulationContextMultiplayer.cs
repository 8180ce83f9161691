/*
 * Unity context whose root is MainSimulationMultiplayer; the class adds no members.
 */
using Svelto.ES;
using Svelto.IoC;
using UnityEngine;

public sealed class SimulationContextMultiplayer : UnityContext<MainSimulationMultiplayer>
{

}
