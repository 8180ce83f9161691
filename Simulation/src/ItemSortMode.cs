/// <summary>
/// Sort orders for item lists: by rating, date added, ranking or purchases.
/// </summary>
public enum ItemSortMode
{
	COMBAT_RATING,
	COSMETIC_RATING,
	ADDED,
	ROBOT_RANKING,
	MOST_BOUGHT_RP,
	MOST_BOUGHT_GC
}
