using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using System;
using UnityEngine;

internal sealed class TeamBaseAudioAlert : IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
	private float _lastAlertTime;
	private EntityEventHub _entityHub;
	private TargetRegistry _teamStatusChecker;
	private CommandFactory2 _sequenceFactory;

	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		EntityHubProperty.SubscribeTeamBaseAddedPlain(new Action<int, int, FasterList<Cube>>(OnTeamBaseHit));
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		EntityHubProperty.UnsubscribeTeamBaseAddedPlain(new Action<int, int, FasterList<Cube>>(OnTeamBaseHit));
	}

	[Inject]
	public EntityEventHub EntityHubProperty
	{
		private get { return _entityHub; }
		set { _entityHub = value; }
	}

	[Inject]
	public TargetRegistry TeamStatusCheckerProperty
	{
		private get { return _teamStatusChecker; }
		set { _teamStatusChecker = value; }
	}

	[Inject]
	public CommandFactory2 SequenceFactoryProperty
	{
		private get { return _sequenceFactory; }
		set { _sequenceFactory = value; }
	}

	private void OnTeamBaseHit(int shooterId, int groupId, FasterList<Cube> cubes)
	{
		if (TeamStatusCheckerProperty.IsPlayerGroup(groupId))
		{
			PlayAlert(AudioFabricGameEvents.TeamBaseUnderAttack);
		}
	}

	private void PlayAlert(AudioFabricGameEvents gameEvent)
	{
		float elapsed = Time.time - _lastAlertTime;
		if (elapsed > 10f)
		{
			_lastAlertTime = Time.time;
			SequenceFactoryProperty.Build<ServerStringCommand>().Inject(AudioFabricEvent.StringEvents[(int)gameEvent]).Execute();
		}
	}
}
