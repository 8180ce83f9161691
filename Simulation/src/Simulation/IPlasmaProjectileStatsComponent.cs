namespace Simulation
{
	/// <summary>
	/// Explosion of a plasma shell, which grows from a starting scale to full damage over time.
	/// </summary>
	public interface IPlasmaProjectileStatsComponent
	{
		float explosionRadius { get; set; }
		float damageAtEdge { get; set; }
		float timeToFullDamage { get; set; }
		float startingRadiusScale { get; set; }
		float currentExplosionRadius { get; set; }
	}
}
