/// <summary>
/// Kind of data a DataSourceBase creates.
/// </summary>
internal enum ComponentKind
{
    None,
    Leg,
    SlotLayout,
    LeaguePlayAreaMenu
}
