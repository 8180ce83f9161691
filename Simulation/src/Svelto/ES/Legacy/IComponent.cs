/*
 * Marks an object the legacy engines root hands to the engines that accept its type.
 */
namespace Svelto.ES.Legacy
{
    public interface IComponent
    {
    }
}
