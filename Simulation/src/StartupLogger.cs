/*
 * Answers IPlayerBuffs with fixed values: duration and strength of 1, with the other members doing
 * nothing. Between framework initialization and destruction, it listens to the injected registry's
 * ready event and logs a looked-up message.
 */
using System;
using Svelto.Context;
using Svelto.Tasks;

sealed class StartupLogger : IPlayerBuffs, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
	float IPlayerBuffs.GetBuffDuration(int playerId){ return 1f; }
	float IPlayerBuffs.GetBuffStrength(int playerId){ return 1f; }
	void IPlayerBuffs.SetBuffData(int playerId, PlayerBuffsData data){}
	void IPlayerBuffs.AddBuffObserver(IBuffObserver observer){}
	void IPlayerBuffs.AssignEntities(Svelto.DataStructures.FasterList<Cube> cubes, int playerId){}
	AltimeterManager registry;

	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		// Registry must be injected before framework initialization, since it is read here.
		Registry.AddReadyListener(LogReady);
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		// Removes the same method that was added at initialization.
		Registry.RemoveReadyListener(LogReady);
	}

	[Svelto.IoC.Inject]
	public AltimeterManager Registry
	{
		private get
		{
			return registry;
		}
		set
		{
			registry = value;
		}
	}

	public void LogReady()
	{
		Utility.Console.Log(ResourceStrings.Lookup(-700078690));
	}
}
