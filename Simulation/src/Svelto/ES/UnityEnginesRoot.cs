/*
 * Builds the entities of GameObjects into an EnginesRoot on its next tick. Every IEntityDescriptorHolder on
 * the object (a UnityNodeHolder too) gives the nodes to build, with the given entity ID; a child's
 * holders are its own entity, built by whoever builds the child (a machine's cubes, ShipModuleBuilder).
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
            foreach (var behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                var holder = behaviour as IEntityDescriptorHolder;
                if (holder == null)
                    continue;

                _enginesRoot.Submit(_enginesRoot.BuildEntity(entityID, holder.BuildDescriptorType()));
            }
        }

        readonly EnginesRoot _enginesRoot;
    }
}
