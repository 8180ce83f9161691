/*
 * Marks a node: the group of component interfaces an engine works on for one entity.
 */
namespace Svelto.ES
{
    public interface INode
    {
    }
}
