/// <summary>
/// A robot rating to send: the garage slot rated, the rating and the reaction.
/// </summary>
internal sealed class LoginData
{
    public uint userId;

    public uint name;

    public uint clientVersion;
}
