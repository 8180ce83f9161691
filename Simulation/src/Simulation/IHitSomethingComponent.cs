namespace Simulation
{
	/// <summary>
	/// Signals a shot sends by what it hit, each with the hit's details.
	/// </summary>
	public interface IHitSomethingComponent
	{
		Dispatcher<IHitSomethingComponent, HitInfo> hitEnemy { get; }
		Dispatcher<IHitSomethingComponent, HitInfo> hitAlly { get; }
		Dispatcher<IHitSomethingComponent, HitInfo> hitEnemySplash { get; }
		Dispatcher<IHitSomethingComponent, HitInfo> hitShield { get; }
		Dispatcher<IHitSomethingComponent, HitInfo> hitSelf { get; }
		Dispatcher<IHitSomethingComponent, HitInfo> hitEnvironment { get; }
		Dispatcher<IHitSomethingComponent, HitInfo> hitProtonium { get; }
		Dispatcher<IHitSomethingComponent, HitInfo> hitFusionShield { get; }
		Dispatcher<IHitSomethingComponent, HitInfo> hitSecondaryImpact { get; }
	}
}
