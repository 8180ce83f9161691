/*
 * Groups an entity's lock-on parameters, projectile range, weapon owner and weapon subcategory
 * components under one node id.
 */
using Svelto.ES;
using Svelto.ES.Legacy;

namespace Simulation
{
    public class LockOnTargetNode : NodeWithID
    {
        public ILockOnTargetingParametersComponent lockOn;
        public IProjectileRangeComponent range;
        public IWeaponOwnerComponent owner;
        public IWeaponSubCategoryComponent weaponSubCategory;
    }
}
