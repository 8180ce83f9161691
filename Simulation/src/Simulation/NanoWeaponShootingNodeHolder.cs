/*
 * Binds NanoWeaponShootingNode to the generic UnityNodeHolder.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class NanoWeaponShootingNodeHolder : UnityNodeHolder<NanoWeaponShootingNode> { }
}
