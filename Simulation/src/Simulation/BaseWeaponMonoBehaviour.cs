/*
 * Base of a weapon cube's component: holds the crosshair the weapon shows, and what the machine
 * builder hands it: its owner and the owner's group, active index and flags, its grid cell and
 * its sub category.
 */
using UnityEngine;

namespace Simulation
{
	public class BaseWeaponMonoBehaviour : MonoBehaviour, IWeaponOwnerComponent, IWeaponSubCategoryComponent, IWeaponCategoryComponent, IWeaponCrosshairTypeComponent
	{
		public CrosshairType crosshairType;

		public int ownerId { get; private set; }

		public int groupId { get; private set; }

		public int activeIndex { get; private set; }

		public bool isPlayer { get; private set; }

		public bool isEnemy { get; private set; }

		public bool isReady { get; private set; }

		public Byte3 gridPosition { get; private set; }

		public WeaponSubCategory weaponSubCategory { get; private set; }

		int IWeaponOwnerComponent.ownerTeam { get { return groupId; } }
		// the machine builder hands the machine's id as the active index
		int IWeaponOwnerComponent.machineId { get { return activeIndex; } }
		bool IWeaponOwnerComponent.weaponOwnedByMe { get { return isPlayer; } }
		// only the AI's spawn hands its machine over ready
		bool IWeaponOwnerComponent.ownedByAi { get { return isReady; } }
		WeaponCategory IWeaponCategoryComponent.weaponCategory { get { return weaponSubCategory.weaponCategory; } }
		CrosshairType IWeaponCrosshairTypeComponent.crosshairType { get { return crosshairType; } }

		public void SetOwner(int owner, int group, int index, bool player, bool enemy, bool ready)
		{
			ownerId = owner;
			groupId = group;
			activeIndex = index;
			isPlayer = player;
			isEnemy = enemy;
			isReady = ready;
		}

		public void SetGridPos(Byte3 position)
		{
			gridPosition = position;
		}

		public void SetWeaponSubCategory(WeaponSubCategory subCategory)
		{
			weaponSubCategory = subCategory;
		}
	}
}
