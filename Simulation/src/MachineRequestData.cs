/// <summary>
/// One page of a robot shop search: the page, the sort, the filters and the search text. The copy
/// constructor takes every field, so a request keeps the search as it was when it was made.
/// </summary>
internal sealed class MachineRequestData
{
    public MachineRequestData()
    {
        filterText = string.Empty;
    }

    public MachineRequestData(MachineRequestData source)
    {
        pageNumber = source.pageNumber;
        pageSize = source.pageSize;
        filterText = source.filterText;
        filterByTypeIndex = source.filterByTypeIndex;
        filterByWeaponIndex = source.filterByWeaponIndex;
        sortBy = source.sortBy;
        filterByRatingIndex = source.filterByRatingIndex;
        filterByTierIndex = source.filterByTierIndex;
        includeUnavailable = source.includeUnavailable;
        searchField = source.searchField;
        searchMode = source.searchMode;
        onlyFavourites = source.onlyFavourites;
        includeOwned = source.includeOwned;
        onlyCompatible = source.onlyCompatible;
    }

    public int pageNumber;
    public int pageSize;
    public string filterText;
    public int filterByTypeIndex;
    public int filterByWeaponIndex;
    public ItemSortMode sortBy;
    public int filterByRatingIndex;
    public int filterByTierIndex;
    public bool includeUnavailable;
    public TextSearchField searchField;
    public TextSearchMode searchMode;
    public bool onlyFavourites;
    public bool includeOwned;
    public bool onlyCompatible;
}
