/// <summary>
/// Holds eight public, writable static string keys. Each key is resolved once by a static
/// initializer that passes a numeric id to ResourceStrings.Lookup.
/// </summary>
internal static class ConfigKeys2
{
    public static string Key1 = ResourceStrings.Lookup(-700072820);
    public static string Key2 = ResourceStrings.Lookup(-700072745);
    public static string Key3 = ResourceStrings.Lookup(-700072899);
    public static string Key4 = ResourceStrings.Lookup(-700072956);
    public static string Key5 = ResourceStrings.Lookup(-700072876);
    public static string Key6 = ResourceStrings.Lookup(-700072522);
    public static string Key7 = ResourceStrings.Lookup(-700072542);
    public static string Key8 = ResourceStrings.Lookup(-700072551);
}
