/*
 * Keys of the string table read by name. The table is not in the sources; each key is its own
 * name, an opaque token to the table.
 */
internal static class StringKey
{
    public const string GARAGE_CUBE_PANEL_LOADING_TXT = nameof(GARAGE_CUBE_PANEL_LOADING_TXT);

    public const string GARAGE_TOO_MANY_SLOTS_MESSAGE = nameof(GARAGE_TOO_MANY_SLOTS_MESSAGE);
}
