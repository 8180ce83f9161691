/*
 * The localized texts of the current language, read through the game's string table.
 */
internal sealed class LocalizationService
{
    static LocalizationService _instance;

    public static LocalizationService GetInstance()
    {
        if (_instance == null)
        {
            _instance = new LocalizationService();
        }
        return _instance;
    }

    /// <summary>
    /// The table of the language set on the string table; the same service answers for it.
    /// </summary>
    public static LocalizationService GetCurrentStringTable()
    {
        return GetInstance();
    }

    public string Localize(string key)
    {
        return StringTableBase<StringTable>.Instance.GetString(key);
    }

    public string GetTextValue(string key)
    {
        return Localize(key);
    }
}
