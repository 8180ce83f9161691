/*
 * Marks an object a PeersLinker can be introduced to.
 */
namespace Svelto.PeersLinker
{
    public interface IPeer
    {
    }
}
