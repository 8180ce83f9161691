/*
 * Groups the input, transform, weapon rotation, muzzle flash and owner components of a nano beam
 * weapon into one node.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class NanoBeamNode : NodeWithID
	{
		public IMachineInputComponent				inputComponent;
		public ITransformComponent					transformComponent;
		public IWeaponRotatationTransformsComponent weaponRotationTransforms;
		public IWeaponMuzzleFlash					muzzleFlashComponent;
		public IWeaponOwnerComponent				ownerComponent;
	}
}
