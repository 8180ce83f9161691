/*
 * Node for weapons with a laser pointer: transform, owner and fire-order components as in the
 * plain weapon node, plus a muzzle flash and projectile range, with its Unity node holder.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class WeaponWithLaserPointerNode : NodeWithID
    {
        public ITransformComponent transformComponent;
        public IWeaponOwnerComponent ownerComponent;
        public IFireOrderComponent fireOrderComponent;
        public IWeaponMuzzleFlash muzzleComponent;
        public IProjectileRangeComponent projectileRangeStats;
    }

    public sealed class WeaponWithLaserPointerNodeHolder : UnityNodeHolder<WeaponWithLaserPointerNode>
    {

    }
}
