/*
 * Node with only the transform, owner and fire-order components of a weapon, plus the Unity node
 * holder for it.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class WeaponWithoutLaserPointerNode : NodeWithID
    {
        public ITransformComponent  transformComponent;
        public IWeaponOwnerComponent ownerComponent;
        public IFireOrderComponent  fireOrderComponent;
    }

    public sealed class WeaponWithoutLaserPointerNodeHolder : UnityNodeHolder<WeaponWithoutLaserPointerNode>
    {

    }
}
