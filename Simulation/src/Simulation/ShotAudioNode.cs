/*
 * What a shot's sound needs: the weapon's shot signal, its firing sound and the object it plays on.
 */
namespace Simulation
{
    public sealed class ShotAudioNode : Svelto.ES.NodeWithID
    {
        public IShootingComponent shootingComponent;
        public IWeaponFiringAudioComponent firingAudioComponent;
        public ITransformComponent transformComponent;
    }
}
