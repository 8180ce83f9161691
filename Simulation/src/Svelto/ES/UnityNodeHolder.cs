/*
 * Put on a GameObject, it makes the entity built over that object carry a node of type T, whose
 * fields are filled from the MonoBehaviours beside it.
 */
using UnityEngine;

namespace Svelto.ES
{
    public class UnityNodeHolder<T> : MonoBehaviour, IEntityDescriptorHolder where T : NodeWithID, new()
    {
        public EntityDescriptor BuildDescriptorType()
        {
            return new EntityDescriptor(GetComponents<MonoBehaviour>(), new INodeBuilder[] { new NodeBuilder<T>() });
        }
    }
}
