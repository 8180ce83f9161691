// Stand-in for the NGUI widget library: the localization table. No table ships with the code, so
// a key without an entry is its own text. Setting language tells the onLocalize listeners.
public static class Localization
{
    public delegate void OnLocalizeNotification();

    public static OnLocalizeNotification onLocalize;

    private static string _language = "English";

    public static string language
    {
        get { return _language; }
        set
        {
            if (_language == value)
            {
                return;
            }
            _language = value;
            if (onLocalize != null)
            {
                onLocalize();
            }
        }
    }

    public static string Get(string key)
    {
        return key;
    }
}
