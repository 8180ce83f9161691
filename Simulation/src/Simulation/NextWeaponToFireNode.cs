/*
 * Groups the owner, cube position, shooting, sub-category, fire order, alignment and health status
 * components of one weapon into a single node.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class NextWeaponToFireNode : NodeWithID
	{
		public IWeaponOwnerComponent              ownerComponent;
		public ICubePositionComponent             cubePositionComponent;
		public IShootingComponent                 shootingComponent;
		
		public IWeaponSubCategoryComponent        weaponSubCategory;
		public IFireOrderComponent                fireOrderComponent;
		public IAlignmentRectifingComponent       alignmentRectifingComponent;
		
		public IWeaponHealthStatusComponent		  healthStatusComponent;
	}
}
