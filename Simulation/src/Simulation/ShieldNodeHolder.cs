/*
 * Declares a UnityNodeHolder for ModuleNode and adds nothing to it.
 */
namespace Simulation 
{
    sealed class ShieldNodeHolder : Svelto.ES.UnityNodeHolder<ModuleNode> { }
}
