/*
 * The components of a module (shield, cloak, teleport): its controller, its owner and sub-category, and the entity it places.
 */
using Simulation;

internal class ModuleNode2 : Svelto.ES.NodeWithID
{
    public IModuleController moduleController;
    public ITransformProvider shieldEntity;
    public IWeaponOwnerComponent ownerComponent;
    public IWeaponSubCategoryComponent weaponSubCategoryComponent;
}
