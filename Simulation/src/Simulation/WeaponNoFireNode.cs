/*
 * A weapon's no-fire sound and the object it plays on.
 */
namespace Simulation
{
    public sealed class WeaponNoFireNode : Svelto.ES.NodeWithID
    {
        public IWeaponNoFireAudioComponent noFireAudioComponent;
        public ITransformComponent transformComponent;
    }
}
