/*
 * Groups the owner, raycast, muzzle, aiming, range and heal-state components of one weapon into a
 * crosshair node.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class NanoCrosshairUpdaterNode : NodeWithID
	{
		public IWeaponOwnerComponent				ownerComponent;
		public IWeaponRaycastComponent				weaponRaycastComponent;
		public IWeaponMuzzleFlash					muzzleComponent;
		public IAimingVariablesComponent			aimingComponent;
		public IProjectileRangeComponent			rangeComponent;
		public INanoCanHealComponent				canHealComponent;
	}
}
