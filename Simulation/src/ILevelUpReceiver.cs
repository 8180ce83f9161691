/// <summary>
/// Receives OverclockerLevelData through a single LevelUp call.
/// </summary>
internal interface ILevelUpReceiver
{
	void LevelUp(OverclockerLevelData levelData);
}
