/*
 * Unity context whose root is MainSimulationTestMode; the class adds no members.
 */
using Svelto.ES;
using Svelto.IoC;
using UnityEngine;

public sealed class SimulationContextTestMode : UnityContext<MainSimulationTestMode>
{

}
