/*
 * Base for the per-weapon stats nodes, holding the category, subcategory, fire cost and fire
 * timing components that every subclass inherits.
 */
using Svelto.ES;

namespace Simulation
{
	/// <summary>
	/// Node used to load weapon's stats engine side
	/// </summary>
	public class LoadWeaponStatsNode : NodeWithID
	{
		public IWeaponSubCategoryComponent weaponSubCategory;
		public IWeaponCategoryComponent    weaponCategory;
		public IWeaponFireCostComponent    weaponFireCostComponent;
		public IFireTimingComponent        fireTimingStats;
	}
}
