/*
 * Binds NanoProjectileNode to the generic UnityNodeHolder.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class NanoProjectileNodeHolder : UnityNodeHolder<NanoProjectileNode> {}
}
