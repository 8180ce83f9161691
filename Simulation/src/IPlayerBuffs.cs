/// <summary>
/// Per-player buffs: assign cubes and buff data by player id, add observers, read duration and
/// strength.
/// </summary>
internal interface IPlayerBuffs
{
	void AssignEntities(Svelto.DataStructures.FasterList<Cube> cubes, int playerId);
	void SetBuffData(int playerId, PlayerBuffsData data);
	void AddBuffObserver(IBuffObserver observer);
	float GetBuffDuration(int playerId);
	float GetBuffStrength(int playerId);
}
