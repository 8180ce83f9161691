using System.Text.RegularExpressions;
using System.Collections.Generic;

/// <summary>
/// The localised string table, one instance per table type. Its texts are hidden like
/// ResourceStrings, so a key is given back as its own text in every language.
/// </summary>
public class StringTableBase<T> : IStringTable where T : StringTableBase<T>, new()
{
    // Keys, and parts that callers join into keys, named as the table knows them.
    public const string STEELOKBUTTON = "STEELOKBUTTON";
    public const string REGION_MENUS = "REGION_MENUS";
    public const string WINDOW_INTRO_NONPURCHASE = "WINDOW_INTRO_NONPURCHASE";
    public const string WINDOW_PANEL_ERROR_CHECKOUT = "WINDOW_PANEL_ERROR_CHECKOUT";
    public const string ELEMENT_MESSAGE = "ELEMENT_MESSAGE";
    public const string ELEMENT_SUB_HEADING = "ELEMENT_SUB_HEADING";
    public const string ELEMENT_OK = "ELEMENT_OK";
    public const string SettingsMasterTitle = "SettingsMasterTitle";
    public const string SecondsLeft = "SecondsLeft";
    public const string SettingsUIResetConfirmation = "SettingsUIResetConfirmation";

    private static T _instance;

    private readonly Dictionary<string, string> _languages = new Dictionary<string, string>();
    private string _currentLanguage = string.Empty;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Language key to the language's own name.
    /// </summary>
    public Dictionary<string, string> languages
    {
        get { return _languages; }
    }

    public string currentLanguageString
    {
        get { return _currentLanguage; }
    }

    public string GetString(string key)
    {
        return key;
    }

    /// <summary>
    /// The text of key with every occurrence of token replaced by value.
    /// </summary>
    public string GetReplaceString(string key, string token, string value)
    {
        return GetString(key).Replace(token, value);
    }

    /// <summary>
    /// The text of key with each input action named in braces, such as {Fire}, replaced by the
    /// label of the control bound to it.
    /// </summary>
    public string GetReplaceStringWithInputActionKeyMap(string key)
    {
        return Regex.Replace(GetString(key), @"\{(\w+)\}", match => PlayerInput.GetInstance().GetActionLabel(match.Groups[1].Value));
    }

    public void SetLanguage(string language)
    {
        _currentLanguage = language;
    }

    /// <summary>
    /// The key of the language whose name is given; the name itself when no language has it.
    /// </summary>
    public string GetLanguageKeyFromString(string languageName)
    {
        foreach (KeyValuePair<string, string> language in _languages)
        {
            if (language.Value == languageName)
            {
                return language.Key;
            }
        }

        return languageName;
    }
}
