/// <summary>
/// The input actions the remap screens list, in order: every action the game reads through
/// PlayerInput.
/// </summary>
static class ActionNames
{
    public static readonly string[] inputActions =
    {
        ResourceStrings.Lookup(-700088921),
        ResourceStrings.Lookup(-700110873),
        ResourceStrings.Lookup(-700110884),
        ResourceStrings.Lookup(-700110937),
        ResourceStrings.Lookup(-700110959),
        ResourceStrings.Lookup(-700110963),
        ResourceStrings.Lookup(-700111050),
        ResourceStrings.Lookup(-700111107),
        ResourceStrings.Lookup(-700111241),
        ResourceStrings.Lookup(-700111253),
        ResourceStrings.Lookup(-700111284),
        ResourceStrings.Lookup(-700111335),
        ResourceStrings.Lookup(-700114198),
        ResourceStrings.Lookup(-700114266),
        ResourceStrings.Lookup(-700114283),
        ResourceStrings.Lookup(-700114289),
        ResourceStrings.Lookup(-700114580),
        ResourceStrings.Lookup(-700114595),
        ResourceStrings.Lookup(-700114615),
        ResourceStrings.Lookup(-700118281),
        ResourceStrings.Lookup(-700118346),
        ResourceStrings.Lookup(-700118362),
        ResourceStrings.Lookup(-700118379),
        ResourceStrings.Lookup(-700118394),
        ResourceStrings.Lookup(-700118661),
        ResourceStrings.Lookup(-700118679),
        ResourceStrings.Lookup(-700118695)
    };
}
