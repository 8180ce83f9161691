/*
 * Turns core event hub signals into named audio events, each sent as a server string command built
 * from the command factory. BindCoreEvents must run before signals arrive, because it stores the
 * registry and factory the handlers use. UnbindCoreEvents removes the same four handlers by
 * delegate equality.
 */
using System;
using UnityEngine;

internal sealed class ProtoniumCoreAudioBinder
{
	private TargetRegistry _targetRegistry;

	private CommandFactory2 _commandFactory;

	public void BindCoreEvents(GameEventHub protoniumCoreSignals, TargetRegistry targetRegistry, CommandFactory2 commandFactory)
	{
		_targetRegistry = targetRegistry;
		_commandFactory = commandFactory;
		protoniumCoreSignals.AddSimpleListener(new Action(OnPreSpawn));
		protoniumCoreSignals.AddPositionListener(new Action<Vector3>(OnCoreSpawn));
		protoniumCoreSignals.AddIndexListener(new Action<int>(OnCoreAttached));
		protoniumCoreSignals.AddPairListener(new Action<int, int>(OnBotSpawned));
	}

	public void UnbindCoreEvents(GameEventHub protoniumCoreSignals)
	{
		protoniumCoreSignals.RemoveSimpleListener(new Action(OnPreSpawn));
		protoniumCoreSignals.RemovePositionListener(new Action<Vector3>(OnCoreSpawn));
		protoniumCoreSignals.RemoveIndexListener(new Action<int>(OnCoreAttached));
		protoniumCoreSignals.RemovePairListener(new Action<int, int>(OnBotSpawned));
	}

	private void OnPreSpawn()
	{
		SendAudioEvent(AudioFabricGameEvents.ProtCore_PreSpawnNot);
	}

	private void OnCoreSpawn(Vector3 pos)
	{
		// The spawn position is not used; only the cue is sent.
		SendAudioEvent(AudioFabricGameEvents.ProtCore_CoreSpawned);
	}

	private void OnCoreAttached(int entityId)
	{
		// The ally or enemy cue depends on whether the carrier entity is in the local player's
		// group. The bot handler below applies the same test to the spawned bot.
		bool flag = _targetRegistry.IsSameGroupAsPlayer(TargetType.Player, entityId);
		if (flag)
		{
			SendAudioEvent(AudioFabricGameEvents.ProtCore_AllyHasCore);
		}
		else
		{
			SendAudioEvent(AudioFabricGameEvents.ProtCore_EnemyHasCore);
		}
	}

	private void OnBotSpawned(int botEntityId, int botLink)
	{
		bool flag = _targetRegistry.IsSameGroupAsPlayer(TargetType.Player, botEntityId);
		if (flag)
		{
			SendAudioEvent(AudioFabricGameEvents.ProtCore_AllySpawnOPBot);
		}
		else
		{
			SendAudioEvent(AudioFabricGameEvents.ProtCore_EnemySpawnOPBot);
		}
	}

	private void SendAudioEvent(AudioFabricGameEvents actionEvent)
	{
		_commandFactory.Build<ServerStringCommand>().Inject(AudioFabricEvent.Name(actionEvent)).Execute();
	}
}
