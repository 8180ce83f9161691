/// <summary>
/// Notified when a player's buff data changes.
/// </summary>
internal interface IBuffObserver
{
	void OnBuffChanged(PlayerBuffsData data);
	/// <summary>
	/// Returns the id of the player whose buffs this observer follows.
	/// </summary>
	int GetBuffCount();
}
