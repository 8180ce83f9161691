using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// The view of one community robot in the robot shop's list; it carries the item it shows.
	/// </summary>
	internal sealed class RobotShopCommunityItemView : MonoBehaviour
	{
		public RobotCostInfo crfItemData;
	}
}
