/*
 * Takes XP updates and reports level progress as a float, both once loaded and on every change.
 */
using System;

public interface IPlayerLevelAdvancementController
{
	void UpdatePlayerXP(uint p0);

	void OnPlayerLevelProgressLoaded(Action<float> p0);

	void OnPlayerLevelProgressChanged(Action<float> p0);

	void RemovePlayerLevelProgressLoaded(Action<float> p0);

	void RemovePlayerLevelProgressChanged(Action<float> p0);
}
