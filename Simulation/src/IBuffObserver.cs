/// <summary>
/// Notified when a player's buff data changes.
/// </summary>
internal interface IBuffObserver
{
	void OnBuffChanged(PlayerBuffsData data);
	/// <summary>
	/// Reports the number of buffs.
	/// </summary>
	int GetBuffCount();
}
