/*
 * Node wrapping a single wheel collider component, with its Unity node holder.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class WheelColliderNode : NodeWithID
    {
        public IWheelColliderComponent wheelColliderComponent;
    }

    public sealed class WheelColliderNodeHolder : UnityNodeHolder<WheelColliderNode>
    {

    }
}
