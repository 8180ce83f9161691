/*
 * The effects of a laser weapon, collected for the effects engine.
 */
namespace Simulation
{
    public sealed class LaserWeaponEffectsNode : Svelto.ES.NodeWithID
    {
    }
}
