/*
 * Declares a Unity node holder for TeslaRamEffectsNode.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class TeslaRamEffectsNodeHolder : UnityNodeHolder<TeslaRamEffectsNode> {}
}
