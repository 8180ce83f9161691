/// <summary>
/// Where a service error comes from, as a failed request names it; an opaque token, its own name
/// as text.
/// </summary>
internal static class Service
{
    public const string OtherCode = nameof(OtherCode);
}
