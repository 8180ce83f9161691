/*
 * Fills a hover popup from a RobotCostInfo with name, description, formatted progress value, RP
 * and GC costs, creator, two ratings, a lock banner and a thumbnail. Setup writes every label in
 * one pass and records the item. The thumbnail comes back through a callback, and ShowThumbnail
 * applies it only if that item is still the one displayed.
 */
namespace Mothership
{
	using Svelto.IoC;
	using Mothership.Garage.Thumbnail;

	public sealed class RobotShopPopUpCommunityItemView : UnityEngine.MonoBehaviour
	{
		public UILabel title;
		public UILabel description;
		public UILabel cpu;
		public UILabel rpCost;
		public UILabel gcCost;
		public UILabel creator;
		public RobotShopRating styleRating;
		public RobotShopRating combatRating;
		public UnityEngine.GameObject lockedRoot;
		public UILabel levelRequired;
		public UITexture thumbnail;
		/// <summary>
		/// Item last passed to Setup; compared by reference so thumbnails meant for an earlier item
		/// are dropped.
		/// </summary>
		object _displayedItem;
		[Inject] internal ThumbnailService thumbnailsFetcher { private get; set; }
		[Inject] internal RobotShopController robotShop { private get; set; }

		internal void Setup(RobotCostInfo item)
		{
			_displayedItem = item;
			title.text = item.GetItemData().GetName();
			description.text = item.GetItemData().GetDescription();
			cpu.text = GameObjectUtils.FormatCompactNumber(item.GetProgress());
			// RP cost is shown only for items that are not self-created, have zero gold cost, and
			// are either not member items or shown during a shop transition; every other case
			// shows the member-only text.
			if(item.GetItemData().GetScore() == 0 && (!item.GetItemData().IsMember() || robotShop.IsTransitioning()) && !item.GetItemData().IsSelfCreated())
			{
				rpCost.text = item.GetItemData().GetGroup().ComputeRangeDamage(item.GetItemData().GetSlot(), item.GetItemData().GetDiscount()).ToString(RobotShopModelView.COST_NUMBER_FORMAT, RobotShopModelView.COST_CULTURE_INFO);
			}
			else
			{
				rpCost.text = Localization.Get("robot-shop-popup-memberonly");
			}
			gcCost.text = item.GetItemData().GetGroup().ComputeScaledValue(item.GetItemData().GetTier(), item.GetItemData().GetScore(), item.GetItemData().GetDiscount()).ToString(RobotShopModelView.COST_NUMBER_FORMAT, RobotShopModelView.COST_CULTURE_INFO);
			creator.text = item.GetItemData().GetCode();
			styleRating.Set(item.GetItemData().GetAppearanceRating());
			combatRating.Set(item.GetItemData().GetCombatRating());

			// Unselected zero-gold items show the required level, and zero-gold member items
			// outside a transition show member-only; an item with a gold cost never shows the lock
			// banner.
			if(!item.IsSelected() && item.GetItemData().GetScore() == 0)
			{
				lockedRoot.SetActive(true);
				levelRequired.text = string.Format(Localization.Get("robot-shop-popup-lockedlevel"), item.GetItemData().GetLevel());
			}
			else if(item.GetItemData().GetScore() == 0 && item.GetItemData().IsMember() && robotShop.IsTransitioning() == false)
			{
				lockedRoot.SetActive(true);
				levelRequired.text = Localization.Get("robot-shop-popup-lockedmemberonly");
			}
			else
			{
				lockedRoot.SetActive(false);
			}
			// If Setup runs for another item before this callback fires, ShowThumbnail sees a
			// different _displayedItem and ignores the texture.
			thumbnailsFetcher.RequestGarageThumbnail(item.GetItemData().GetThumbnailData(), t => ShowThumbnail(item, t), ThumbnailType.Shop);
		}

		void ShowThumbnail(object item, UnityEngine.Texture2D thumb)
		{
			if(item == _displayedItem)
			{
				thumbnail.mainTexture = thumb;
			}
		}
	}
}
