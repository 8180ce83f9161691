namespace Simulation
{
	/// <summary>
	/// What a shot hit: up to hitDepth results, how many of them are used, and the signal that its
	/// damage is to be dealt.
	/// </summary>
	public interface IWeaponDamageComponent
	{
		HitResult[] hitResults { get; set; }
		int numHits { get; set; }
		int hitDepth { get; }
		Dispatcher<IWeaponDamageComponent, int> weaponDamage { get; }
	}
}
