/*
 * Makes a new node of type T carrying the entity ID.
 */
namespace Svelto.ES
{
    public class NodeBuilder<T> : INodeBuilder where T : NodeWithID, new()
    {
        public NodeWithID Build(int ID)
        {
            var node = new T();
            node.ID = ID;

            return node;
        }
    }
}
