/// <summary>
/// The lobby's reply text for a request that succeeded, before the first colon; an opaque token.
/// </summary>
internal static class Constant
{
    public const string STR_SUCCESS = nameof(STR_SUCCESS);
}
