// The game's hidden string table: the strings are not in the sources, so a string is its key as text.
public static class ResourceStrings
{
    public static string Lookup(int key)
    {
        return key.ToString();
    }
}
