/// <summary>
/// The error-dialog keys of the online-play requests: the title every request shows (the key the
/// other requests pass as their first argument) and each request's own body key.
/// </summary>
internal static class OnlinePlay
{
    public static readonly string OperationName = ResourceStrings.Lookup(-700098106);

    public const string GarageSlotsAndDependencies = "GarageSlotsAndDependencies";

    public const string GetStrikeFollowingData = "GetStrikeFollowingData";

    public const string HealingSpaceAssistBonus = "HealingSpaceAssistBonus";
}
