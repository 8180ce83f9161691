namespace Simulation
{
	/// <summary>
	/// Whether a projectile is in flight, whether it was fired this frame, and the signal that puts it back.
	/// </summary>
	public interface IProjectileAliveComponent
	{
		bool active { get; set; }
		bool justFired { get; set; }
		Dispatcher<IProjectileAliveComponent, int> resetProjectile { get; }
	}
}
