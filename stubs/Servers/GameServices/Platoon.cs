// Stand-in for the game's Photon social service: one platoon, named by the player who made it,
// with its leader, the lobby it wants and its members in order with their statuses (0 invited,
// 1 ready, as the game numbers them).
using System.Collections.Generic;

public sealed class Platoon
{
    public const int Invited = 0;
    public const int Ready = 1;

    public readonly string Id;
    public string Leader;
    public string Lobby = string.Empty;
    public readonly List<string> Members = new List<string>();
    public readonly Dictionary<string, int> Statuses = new Dictionary<string, int>();

    public Platoon(string leader, string lobby)
    {
        Id = leader;
        Leader = leader;
        Lobby = lobby ?? string.Empty;
        Add(leader, Ready);
    }

    public void Add(string member, int status)
    {
        if (!Members.Contains(member)) Members.Add(member);
        Statuses[member] = status;
    }

    public void Remove(string member)
    {
        Members.Remove(member);
        Statuses.Remove(member);
        if (member == Leader && Members.Count > 0) Leader = Members[0];
    }

    /// <summary>
    /// The platoon as the game reads it: 16 its id, 17 its leader, 14 its lobby, 7 the members and
    /// 18 their statuses.
    /// </summary>
    public object[] Answer()
    {
        int[] statuses = new int[Members.Count];
        for (int i = 0; i < Members.Count; i++) statuses[i] = Statuses[Members[i]];
        return new object[] { 16, Id, 17, Leader, 14, Lobby, 7, Members.ToArray(), 18, statuses };
    }
}
