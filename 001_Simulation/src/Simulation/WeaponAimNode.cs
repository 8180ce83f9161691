/*
 * The aim of a weapon, collected for the aiming engine.
 */
namespace Simulation
{
    public sealed class WeaponAimNode : Svelto.ES.NodeWithID
    {
    }
}
