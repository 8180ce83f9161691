/*
 * The components of a module (shield, cloak, teleport): its controller, its owner (the module's own, as a
 * power module cube gives its owner) and sub-category, and the entity it places.
 */
using Simulation;

internal class ModuleNode2 : Svelto.ES.NodeWithID
{
    public IModuleController moduleController;
    public ITransformProvider shieldEntity;
    public IPowerModuleOwnerComponent ownerComponent;
    public IWeaponSubCategoryComponent weaponSubCategoryComponent;
}
