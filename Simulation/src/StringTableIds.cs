/// <summary>
/// String-table keys of the chat room type names.
/// </summary>
internal static class StringTableIds
{
    public const string tvid_chatTypeSay = "tvid_chatTypeSay";
    public const string tvid_chatTypeTeam = "tvid_chatTypeTeam";
    public const string tvid_chatTypeVoice = "tvid_chatTypeVoice";
    public const string tvid_chatTypeWhisper = "tvid_chatTypeWhisper";
}
