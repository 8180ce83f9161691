using System;
using System.Collections.Generic;
using Svelto.Ticker;

/// <summary>
/// The battle's spotting and kill events. A spotted player stays spotted for the time given and
/// is unspotted when it runs out (each tick counts it down) or when the entity is reset; the
/// listeners hear both edges. Deaths, kills and the start of the local spot cooldown are passed
/// on as they come.
/// </summary>
internal sealed class EventBusService : ITickable
{
	public Action<float> onSpotCooldownStarted = delegate(float time)
	{
	};

	private readonly Dictionary<int, float> spottedTimeLeft = new Dictionary<int, float>();

	private readonly List<int> expired = new List<int>();

	private Action<int> onPlayerSpotted = delegate(int playerId)
	{
	};

	private Action<int> onPlayerUnspotted = delegate(int playerId)
	{
	};

	private Action<int> onPlayerDeath = delegate(int playerId)
	{
	};

	private Action<int> onPlayerKill = delegate(int playerId)
	{
	};

	public void SubscribePlayerSpotted(Action<int> listener)
	{
		onPlayerSpotted += listener;
	}

	public void UnsubscribePlayerSpotted(Action<int> listener)
	{
		onPlayerSpotted -= listener;
	}

	public void SubscribePlayerUnspotted(Action<int> listener)
	{
		onPlayerUnspotted += listener;
	}

	public void UnsubscribePlayerUnspotted(Action<int> listener)
	{
		onPlayerUnspotted -= listener;
	}

	public void AddDeathListener(Action<int> listener)
	{
		onPlayerDeath += listener;
	}

	public void RemoveDeathListener(Action<int> listener)
	{
		onPlayerDeath -= listener;
	}

	public void AddKillListener(Action<int> listener)
	{
		onPlayerKill += listener;
	}

	public void RemoveKillListener(Action<int> listener)
	{
		onPlayerKill -= listener;
	}

	/// <summary>
	/// Spots the player for the given seconds; spotting one already spotted only renews the time.
	/// </summary>
	public void SpotPlayer(int playerId, float duration)
	{
		bool wasSpotted = spottedTimeLeft.ContainsKey(playerId);
		spottedTimeLeft[playerId] = duration;
		if (!wasSpotted)
		{
			onPlayerSpotted(playerId);
		}
	}

	public void StartSpotCooldown(float time)
	{
		onSpotCooldownStarted(time);
	}

	public void PlayerDied(int playerId)
	{
		ResetEntity(playerId);
		onPlayerDeath(playerId);
	}

	public void PlayerKilled(int playerId)
	{
		onPlayerKill(playerId);
	}

	/// <summary>
	/// Unspots the entity if it was spotted.
	/// </summary>
	public void ResetEntity(int entityId)
	{
		if (spottedTimeLeft.Remove(entityId))
		{
			onPlayerUnspotted(entityId);
		}
	}

	public void Tick(float deltaSec)
	{
		expired.Clear();
		List<int> ids = new List<int>(spottedTimeLeft.Keys);
		for (int i = 0; i < ids.Count; i++)
		{
			float left = spottedTimeLeft[ids[i]] - deltaSec;
			spottedTimeLeft[ids[i]] = left;
			if (left <= 0f)
			{
				expired.Add(ids[i]);
			}
		}
		for (int i = 0; i < expired.Count; i++)
		{
			ResetEntity(expired[i]);
		}
	}
}
