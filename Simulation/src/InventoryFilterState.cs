     /// <summary>
     /// Holds the settings of an inventory filter as public fields that callers change directly. A
     /// new instance starts with empty search text and sorts by combat rating. It uses the wheel
     /// movement filter and the laser cannon weapon filter, with a minimum rating of zero. All four
     /// inclusion and restriction flags start off, and matching is starts-with over every search
     /// field.
     /// </summary>
     internal sealed class InventoryFilterState
     {
         #region Public Methods

         public InventoryFilterState()
         {
             SearchText = string.Empty;
             SortMode = ItemSortMode.COMBAT_RATING;
             MovementFilter = Mothership.MovementType.Wheel;
             WeaponFilter = Mothership.WeaponType.LaserCannon;
             minimumRating = 0;
             includeUnavailable = false;
             includeOwned = false;
             onlyFavourites = false;
             onlyCompatible = false;
             SearchField = TextSearchField.ALL;
             SearchMode = TextSearchMode.STARTS_WITH;
         }
         #endregion


         #region Variables
         public ItemSortMode SortMode;
         public Mothership.MovementType MovementFilter;
         public Mothership.WeaponType WeaponFilter;
         public uint minimumRating;
         public bool includeUnavailable;
         public bool includeOwned;
         public bool onlyFavourites;
         public bool onlyCompatible;
         public string SearchText;
         public TextSearchField SearchField;
         public TextSearchMode SearchMode;
         #endregion
     }
