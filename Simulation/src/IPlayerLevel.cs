/*
 * Holds the player level, with separate subscribe and unsubscribe pairs for ordinary changes and
 * for the value set after loading.
 */
using System;

public interface IPlayerLevel
{
	void UpdatePlayerLevel(uint p0);

	bool SetPlayerLevelAfterLoad(uint p0);

	void OnPlayerLevelChanged(Action<uint> p0);

	void UnregisterOnPlayerLevelChanged(Action<uint> p0);

	void OnPlayerLevelChangedAfterLoading(Action<uint> p0);

	void UnregisterOnPlayerLevelChangedAfterLoading(Action<uint> p0);

	uint GetPlayerLevel();
}
