/*
 * Hands the list of level-up data to a callback once it is loaded.
 */
using System;
using System.Collections.Generic;

public interface IPlayerLevelData
{
	void OnLevelDataLoaded(Action<List<LevelUpData>> p0);
}
