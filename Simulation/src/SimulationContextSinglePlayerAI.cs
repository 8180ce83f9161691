/*
 * Unity context whose root is MainSimulationSinglePlayerAI; the class adds no members.
 */
using Svelto.ES;
using Svelto.IoC;
using UnityEngine;

public sealed class SimulationContextSinglePlayerAI : UnityContext<MainSimulationSinglePlayerAI>
{

}
