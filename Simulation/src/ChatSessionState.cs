using System.Collections.Generic;

/// <summary>
/// What the social service has told this client, kept between requests and pushed events: the
/// player's friends and invites, the platoon the player is in, the platoon invites received and
/// the player's saved settings.
/// </summary>
internal static class ChatSessionState
{
    public static List<PayloadEnvelope> FriendsList = new List<PayloadEnvelope>();

    public static Party CurrentParty = new Party();

    public static List<string> pendingInvites = new List<string>();

    public static Dictionary<string, object> cachedProfile;
}
