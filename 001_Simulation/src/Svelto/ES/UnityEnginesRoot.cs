/*
 * Builds the entities of GameObjects into an EnginesRoot at once. Every IEntityDescriptorHolder on
 * the object or its children (a UnityNodeHolder too) gives the nodes to build; nodes held on the
 * object itself get the given entity ID, those held on a child get that child's instance ID.
 */
using UnityEngine;

namespace Svelto.ES
{
    public class UnityEnginesRoot : IEnginesRoot
    {
        public UnityEnginesRoot(EnginesRoot enginesRoot)
        {
            _enginesRoot = enginesRoot;
        }

        public void AddEngine(IEngine engine)
        {
            _enginesRoot.AddEngine(engine);
        }

        public void BuildEntity(int entityID, GameObject gameObject)
        {
            foreach (var behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
            {
                var holder = behaviour as IEntityDescriptorHolder;
                if (holder == null)
                    continue;

                int ID = behaviour.gameObject == gameObject ? entityID : behaviour.gameObject.GetInstanceID();

                _enginesRoot.BuildEntity(ID, holder.BuildDescriptorType())();
            }
        }

        readonly EnginesRoot _enginesRoot;
    }
}
