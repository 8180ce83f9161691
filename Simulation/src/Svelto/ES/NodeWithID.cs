/*
 * A node that carries the ID of the entity it was built for.
 */
namespace Svelto.ES
{
    public class NodeWithID : INode
    {
        public int ID;
    }
}
