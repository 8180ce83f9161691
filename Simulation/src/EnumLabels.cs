/*
 * Maps each chat channel kind to two labels taken from resource string lookups, built once in the
 * static constructor. Both getters index their dictionary directly, so a kind missing from it
 * throws KeyNotFoundException.
 */
using System.Collections.Generic;

static class EnumLabels
{
    static readonly Dictionary<ChatChannelKind, string> _primaryLabels;
    static readonly Dictionary<ChatChannelKind, string> _secondaryLabels;

    /// <summary>
    /// Each of the five listed kinds gets one entry in both dictionaries. An exception thrown here
    /// surfaces as a TypeInitializationException on first use of the class.
    /// </summary>
    static EnumLabels()
    {
        _primaryLabels = new Dictionary<ChatChannelKind, string>
        {
            { ChatChannelKind.Public, ResourceStrings.Lookup(-700115887) },
            { ChatChannelKind.Party, ResourceStrings.Lookup(-700115904) },
            { ChatChannelKind.Clan, ResourceStrings.Lookup(-700115533) },
            { ChatChannelKind.Private, ResourceStrings.Lookup(-700115550) },
            { ChatChannelKind.Custom, ResourceStrings.Lookup(-700115563) }
        };

        _secondaryLabels = new Dictionary<ChatChannelKind, string>
        {
            { ChatChannelKind.Public, ResourceStrings.Lookup(-700095258) },
            { ChatChannelKind.Party, ResourceStrings.Lookup(-700115580) },
            { ChatChannelKind.Clan, ResourceStrings.Lookup(-700115572) },
            { ChatChannelKind.Private, ResourceStrings.Lookup(-700095274) },
            { ChatChannelKind.Custom, ResourceStrings.Lookup(-700115468) }
        };
    }

    public static string GetPrimaryLabel(ChatChannelKind kind)
    {
        return _primaryLabels[kind];
    }

    public static string GetSecondaryLabel(ChatChannelKind kind)
    {
        return _secondaryLabels[kind];
    }
}
