/*
 * Rail gun shooting node; it declares nothing beyond WeaponShootingNode.
 */
namespace Simulation
{
	public sealed class RailWeaponShootingNode : WeaponShootingNode
	{
	}
}
