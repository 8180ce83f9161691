// Stand-in for the game's Photon services: one player's kept data. A new account starts with one
// empty garage slot, selected, and nothing else; its roles are none until set.
using System.Collections.Generic;

public sealed class PlayerAccount
{
    public readonly string Name;
    public readonly SortedDictionary<int, GarageSlot> Slots = new SortedDictionary<int, GarageSlot>();
    public readonly Dictionary<string, object> Settings = new Dictionary<string, object>();
    public readonly List<string> Friends = new List<string>();
    public readonly List<string> FriendInvites = new List<string>();
    public readonly List<string> SentFriendInvites = new List<string>();
    public readonly List<string> ChatList = new List<string>();
    public readonly List<string> PlatoonInvites = new List<string>();
    public int SelectedSlot;
    public double PremiumSecondsLeft;
    public byte[] AntiCheatData;
    public string Platoon;
    public readonly Dictionary<string, string> ChatValues = new Dictionary<string, string>();
    public string ChatName = string.Empty;
    public bool ChatEnabled = true;
    public bool ChatHidden;
    public int LeagueBefore;
    public int League;
    public int LeagueExperience;
    public int LeagueScore;
    public bool SeasonActive;
    public bool LeagueRewardsPending;
    public double LeagueRatio;
    public int AwardedBadge = -1;
    public bool BadgeSeen = true;
    public bool IsAdmin;
    public bool IsUser;
    public bool IsModerator;
    public uint SoftCurrency;
    public uint HardCurrency;
    public readonly Dictionary<uint, uint> Cubes = new Dictionary<uint, uint>();
    // the ids of the cubes, tech tree nodes and items unlocked for the player
    public readonly List<uint> Unlocked = new List<uint>();

    public PlayerAccount(string name)
    {
        Name = name;
        AddSlot();
    }

    public GarageSlot AddSlot()
    {
        lock (Slots)
        {
            int id = 0;
            while (Slots.ContainsKey(id)) id++;
            GarageSlot slot = new GarageSlot(id);
            Slots[id] = slot;
            return slot;
        }
    }
}
