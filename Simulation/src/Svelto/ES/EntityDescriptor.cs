/*
 * Describes an entity: the components it is made of and the nodes to build over them. Each built
 * node gets every public field of an interface type set to the first component implementing it.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Svelto.ES
{
    public class EntityDescriptor
    {
        public EntityDescriptor(object[] components)
        {
            _components = components;
        }

        public EntityDescriptor(object[] components, INodeBuilder[] nodesToBuild)
            : this(components)
        {
            _nodesToBuild = nodesToBuild;
        }

        public virtual INodeBuilder[] nodesToBuild { get { return _nodesToBuild; } }

        public List<NodeWithID> BuildNodes(int ID)
        {
            var nodes = new List<NodeWithID>();

            foreach (var builder in nodesToBuild)
            {
                var node = builder.Build(ID);

                foreach (var field in node.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (field.FieldType.IsInterface == false)
                        continue;

                    foreach (var component in _components)
                    {
                        if (field.FieldType.IsInstanceOfType(component))
                        {
                            field.SetValue(node, component);
                            break;
                        }
                    }
                }

                nodes.Add(node);
            }

            return nodes;
        }

        readonly object[]      _components;
        readonly INodeBuilder[] _nodesToBuild;
    }
}
