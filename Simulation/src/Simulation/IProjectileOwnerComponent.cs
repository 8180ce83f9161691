namespace Simulation
{
	/// <summary>
	/// Who fired a projectile: player, machine, team, whether an AI, an enemy or the local player, and
	/// whether its hits are reported.
	/// </summary>
	public interface IProjectileOwnerComponent
	{
		int ownerId { get; set; }
		int machineId { get; set; }
		int ownerTeam { get; set; }
		bool isAi { get; set; }
		bool isEnemy { get; set; }
		bool ownedByMe { get; set; }
		bool reportDamage { get; set; }
	}
}
