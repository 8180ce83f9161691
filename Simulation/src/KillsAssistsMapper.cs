using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;

/// <summary>
/// Tracks per-entity assist state and grants a healing assist bonus once per entity.
/// </summary>
sealed class KillsAssistsMapper : IDependencyAware, IWaitForFrameworkDestruction
{
	[Inject]
	internal TargetRegistry entityDatabase { get; private set; }

	[Inject]
	internal NetworkSender networkEventSender { private get; set; }

	[Inject]
	internal HealthService damageService { private get; set; }

	[Inject]
	public CommandFactory2 commandFactory { private get; set; }

	private Dictionary<int, KillsAssistData> killsAssistMapping = new Dictionary<int, KillsAssistData>();

	void IDependencyAware.OnDependenciesInjected()
	{
		damageService.OnEntityAdded += AddEntityToDatabase;  
		damageService.OnBeginTryDealDamageToEntity += DetectAssist;
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		damageService.OnEntityAdded -= AddEntityToDatabase;
		damageService.OnBeginTryDealDamageToEntity -= DetectAssist;
	}

	public void ResetAll()
	{
		foreach (var killsAssistData in killsAssistMapping)
		{
			killsAssistData.Value.Reset();
		}
	}

	void AddEntityToDatabase(int uniqueId, int ownerUniqueId)
	{
		// Only non-player entities get an entry, and a duplicate id keeps its existing data.
		if (!entityDatabase.IsPlayer(TargetType.Player, uniqueId) && !killsAssistMapping.ContainsKey(uniqueId))
		{
			killsAssistMapping[uniqueId] = new KillsAssistData();
		}
	}

	void DetectAssist(int damagerUniqueId, int receiverUniqueId, int overKillDamage, TargetType targetType)
	{
		// Requires positive overkill on another player whose health is at or above full, which
		// marks it as a heal.
		if (overKillDamage > 0 && damagerUniqueId != receiverUniqueId && 
			entityDatabase.IsPlayer(TargetType.Player, receiverUniqueId) && targetType == TargetType.Player && damageService.GetHealthPercentageRatio(TargetType.Player, receiverUniqueId) >= 1f)
		{
			// The indexer throws when the damager has no entry, e.g. when the damager is a player.
			if (!killsAssistMapping[damagerUniqueId].bonusGranted)
			{
				// The flag is set first, so the award and network event happen at most once until
				// ResetAll.
				killsAssistMapping[damagerUniqueId].bonusGranted = true;
				var cellEntry = new CellEntry(damagerUniqueId, entityDatabase.GetPlayerId(), 1u, CellKind.HealingAssist);
				commandFactory.Build<AwardClockCyclesCommand2>().Inject(ref cellEntry).Execute();
				networkEventSender.SendEvent(NetworkEvents.NetworkEvent.HeallingAssistBonusRequest, new ByteValueMessage(damagerUniqueId));
			}
		}
	}

	private sealed class KillsAssistData
	{
		public bool bonusGranted;
		public int assistCount;
		public bool isActive;

		public void Reset()
		{
			assistCount = 0;
			isActive = false;
			bonusGranted = false;
		}
	}
}
