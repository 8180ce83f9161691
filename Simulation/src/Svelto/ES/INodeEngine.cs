/*
 * The untyped name of a node engine, listed beside INodeEngine<INode>.
 */
namespace Svelto.ES
{
    public interface INodeEngine : IEngine
    {
    }
}
