/// <summary>
/// Holds two strings fetched from ResourceStrings once, when the class initialises.
/// </summary>
static class LookupKeys
{
    public static string Key1 = ResourceStrings.Lookup(-700119633);
    public static string Key2 = ResourceStrings.Lookup(-700119664);
}
