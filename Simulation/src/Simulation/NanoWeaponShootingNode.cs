/*
 * Extends WeaponShootingNode so nodes built from it also carry INanoCanHealComponent.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class NanoWeaponShootingNode : WeaponShootingNode
	{
		public INanoCanHealComponent 			canHealComponent;
	}
}
