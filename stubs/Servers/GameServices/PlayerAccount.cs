// Stand-in for the game's Photon services: one player's kept data. A new account starts with one garage
// slot, selected, whose robot is one chassis cube (the cube list's cube 1, at the bay's cell (2, 0, 24): the
// garage places a cube only against a face of a cube of the robot), and the cubes to build with: ten chassis
// cubes and two jets (0x10), enough for an unarmed robot that drives; the cubes a new player may buy unlocked (the
// depot lists only those) and 1000 robot points, which buy a few of them at the depot's prices, not all; no galaxy
// cash; its roles are none until set.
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
    // the chat settings' visible flag (the client's isVisible), which turns the client's profanity filter on: on, as the
    // client's own defaults have it
    public bool ChatVisible = true;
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

    public PlayerAccount(string name, IEnumerable<uint> unlocked)
    {
        Name = name;
        Unlocked.AddRange(unlocked);
        SoftCurrency = 1000;
        GarageSlot first = AddSlot();
        // the robot's saved form: the cube count, then each cube's type, cell (x, y, z) and rotation
        first.RobotData = new byte[] { 1, 0, 0, 0, 1, 0, 0, 0, 2, 0, 24, 0 };
        first.Cubes = 1;
        Cubes[1] = 10;
        Cubes[0x10] = 2;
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
