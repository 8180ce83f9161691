/*
 * Unity node holder typed to TeslaRamNode, with no members of its own: the tesla ram cube's prefab
 * carries it.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class TeslaRamNodeHolder : UnityNodeHolder<TeslaRamNode>
	{
	}
}
