/*
 * Passes level changes to LevelChanged, which starts as an empty lambda so it can be invoked
 * before anyone subscribes.
 */
using System;

internal sealed class OverclockNotifier
{
	public Action<int, uint, OverclockerLevelData> LevelChanged = (int index, uint id, OverclockerLevelData data) => { };

	public void NotifyLevelChanged(int index, uint id, OverclockerLevelData data)
	{
		LevelChanged(index, id, data);
	}
}
