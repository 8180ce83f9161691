/*
 * Binds NanoCrosshairUpdaterNode to the generic UnityNodeHolder.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class NanoCrosshairUpdaterNodeHolder : UnityNodeHolder<NanoCrosshairUpdaterNode> { }
}
