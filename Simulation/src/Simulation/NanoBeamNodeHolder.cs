/*
 * Binds NanoBeamNode to the generic UnityNodeHolder.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class NanoBeamNodeHolder : UnityNodeHolder<NanoBeamNode> { }
}
