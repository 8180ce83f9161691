/*
 * Declares a UnityNodeHolder specialised for ModuleNode2, with no members of its own.
 */
using Svelto.ES;

namespace Simulation
{
    internal sealed class ModuleNodeHolder : UnityNodeHolder<ModuleNode2>
    {}
}
