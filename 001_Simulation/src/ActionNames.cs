/*
 * The names of the input actions the game reads, in the order the input plugins first name them:
 * the movement binding tables, the editing axes, then the buttons read one by one.
 */
internal static class ActionNames
{
    public static readonly string[] inputActions = new string[]
        ResourceStrings.Lookup(-700097379),
        ResourceStrings.Lookup(-700097394),
        ResourceStrings.Lookup(-700097293),
        ResourceStrings.Lookup(-700097312),
        ResourceStrings.Lookup(-700097325),
        ResourceStrings.Lookup(-700097338),
        ResourceStrings.Lookup(-700097333),
        ResourceStrings.Lookup(-700097475),
        ResourceStrings.Lookup(-700097496),
        ResourceStrings.Lookup(-700097507),
        ResourceStrings.Lookup(-700097522),
        ResourceStrings.Lookup(-700097409),
        ResourceStrings.Lookup(-700097439),
        ResourceStrings.Lookup(-700097456),
        ResourceStrings.Lookup(-700097465),
        ResourceStrings.Lookup(-700097464),
        ResourceStrings.Lookup(-700097096),
        ResourceStrings.Lookup(-700097109),
        ResourceStrings.Lookup(-700097125),
        ResourceStrings.Lookup(-700097035),
        ResourceStrings.Lookup(-700097044),
        ResourceStrings.Lookup(-700097081),
        ResourceStrings.Lookup(-700097220),
        ResourceStrings.Lookup(-700097238),
        ResourceStrings.Lookup(-700097256),
        ResourceStrings.Lookup(-700097162),
        ResourceStrings.Lookup(-700097180),
        ResourceStrings.Lookup(-700097198),
        ResourceStrings.Lookup(-700097202),
        ResourceStrings.Lookup(-700096839),
        ResourceStrings.Lookup(-700111107),
        ResourceStrings.Lookup(-700111136),
        ResourceStrings.Lookup(-700111144),
        ResourceStrings.Lookup(-700111309),
        ResourceStrings.Lookup(-700111318),
        ResourceStrings.Lookup(-700111335),
        ResourceStrings.Lookup(-700111241),
        ResourceStrings.Lookup(-700111253),
        ResourceStrings.Lookup(-700111284),
        ResourceStrings.Lookup(-700110937),
        ResourceStrings.Lookup(-700110959),
        ResourceStrings.Lookup(-700110963),
        ResourceStrings.Lookup(-700110873),
        ResourceStrings.Lookup(-700110884),
        ResourceStrings.Lookup(-700111050),
        ResourceStrings.Lookup(-700118661),
        ResourceStrings.Lookup(-700114595),
        ResourceStrings.Lookup(-700114615),
/// <summary>
/// The input actions the remap screens list, in order: every action the game reads through
/// PlayerInput.
/// </summary>
static class ActionNames
    public static readonly string[] inputActions =
        ResourceStrings.Lookup(-700088921),
        ResourceStrings.Lookup(-700114198),
        ResourceStrings.Lookup(-700114266),
        ResourceStrings.Lookup(-700114283),
        ResourceStrings.Lookup(-700114289),
        ResourceStrings.Lookup(-700114580),
        ResourceStrings.Lookup(-700118679),
        ResourceStrings.Lookup(-700118695),
        ResourceStrings.Lookup(-700118346),
        ResourceStrings.Lookup(-700118362),
        ResourceStrings.Lookup(-700088921),
        ResourceStrings.Lookup(-700118379),
        ResourceStrings.Lookup(-700118394),
        ResourceStrings.Lookup(-700118281),
        ResourceStrings.Lookup(-700114198),
        ResourceStrings.Lookup(-700114595),
        ResourceStrings.Lookup(-700114615),
        ResourceStrings.Lookup(-700118661),
        ResourceStrings.Lookup(-700118695)
    };
}
