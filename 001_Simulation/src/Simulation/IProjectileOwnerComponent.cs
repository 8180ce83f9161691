namespace Simulation
{
	/// <summary>
	/// Who fired a projectile: player, machine, team, and whether an AI or an enemy of the local player.
	/// </summary>
	public interface IProjectileOwnerComponent
	{
		int ownerId { get; set; }
		int machineId { get; set; }
		int ownerTeam { get; set; }
		bool isAi { get; set; }
		bool isEnemy { get; set; }
	}
}
