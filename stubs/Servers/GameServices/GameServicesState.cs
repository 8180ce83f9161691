// Stand-in for the game's Photon services: what the services keep in memory. Accounts by player
// name (made the first time a name signs in), the peers signed in, the catalog and configuration
// tables the web services hand out (by operation code, as the game reads them: item id to its
// properties), chat channels and their members, platoons.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ExitGames.Client.Photon;

public sealed class GameServicesState
{
    readonly Dictionary<string, PlayerAccount> accounts = new Dictionary<string, PlayerAccount>(StringComparer.OrdinalIgnoreCase);
    readonly List<GameSession> sessions = new List<GameSession>();
    readonly Dictionary<byte, Dictionary<string, Hashtable>> tables = new Dictionary<byte, Dictionary<string, Hashtable>>();
    readonly Dictionary<string, List<GameSession>> channels = new Dictionary<string, List<GameSession>>();

    public readonly Dictionary<string, Platoon> Platoons = new Dictionary<string, Platoon>();

    /// <summary>
    /// The colour palette as the game reads it: a count, then each colour's diffuse, specular and
    /// overlay RGB and whether it is premium (here white and black, free).
    /// </summary>
    public byte[] ColorPalette =
    {
        2, 0, 0, 0,
        255, 255, 255, 255, 255, 255, 255, 255, 255, 0,
        0, 0, 0, 0, 0, 0, 0, 0, 0, 0
    };

    /// <summary>
    /// How many garage slots a player may have (setting STANDIN_GARAGE_SLOT_LIMIT, 10 when unset);
    /// adding a slot beyond it is refused.
    /// </summary>
    public uint GarageSlotLimit = uint.Parse(Environment.GetEnvironmentVariable("STANDIN_GARAGE_SLOT_LIMIT") ?? "10");
    /// <summary>
    /// The minutes of a match between which the fusion towers' bonus grows.
    /// </summary>
    public float FusionBonusFromMinute;
    /// <summary>
    /// The league parameters (operation 57): the player level leagues open at and the robot tier
    /// ranked battles need.
    /// </summary>
    public int LeagueLevel = 10;
    public int RankedTier = 1;
    public float FusionBonusToMinute;
    /// <summary>
    /// The power bar's settings (operation 51): the seconds the bar takes to refill from empty.
    /// </summary>
    public float PowerBarRefillTime = 10f;

    public GameServicesState()
    {
        // The configuration entries the loading reads by name: the player stats and the depot's sell
        // settings (operation 5), the cube count threshold (34) and the overclocker stats (54), all zero
        // but the sell scale: a cube or robot sold brings half its cubes' robot-point prices.
        Table(5)["-700086024"] = new Hashtable();
        Table(5)["-700086172"] = new Hashtable { { "-700086185", 0.5f } };
        Table(34)["-700084344"] = new Hashtable();
        Table(54)["-700169970"] = new Hashtable();
        // The cube list (operation 2), hex id to the stats the game reads: a chassis cube every player
        // has, then one cube of each weapon and module category (laser 100 ... teleport 802), then the
        // movement cubes, each with its health, CPU cost, value, size and name (the name the cube selector's
        // and the depot's buttons take).
        Dictionary<string, Hashtable> cubes = Table(2);
        cubes["1"] = CubeStats(0, 0, true, "chassis");
        int[] categories = { 100, 200, 300, 400, 500, 600, 700, 701, 800, 801, 802 };
        string[] names = { "laser", "plasma", "rail", "nano", "tesla", "flak", "rocket", "seeker", "shield", "cloak", "teleport" };
        for (int i = 0; i < categories.Length; i++)
        {
            cubes[(i + 2).ToString("X")] = CubeStats(categories[i], 300, false, names[i]);
        }
        // From 0x10, one cube of each movement part (the host's cube assets carry the parts): jet, hover blade,
        // rotor, wheel, track, ski, wing, mech leg, insect leg.
        string[] parts = { "jet", "hoverblade", "rotor", "wheel", "track", "ski", "wing", "mechleg", "insectleg" };
        for (int i = 0x10; i <= 0x18; i++)
        {
            cubes[i.ToString("X")] = CubeStats(0, 0, false, parts[i - 0x10]);
        }
        // The tech tree (operation 0), by hex id: a node for each cube of the list at its column and row (the
        // column its place in the list, the row below the start hex's), so the tree is one row of the cubes.
        int column = 0;
        foreach (string cube in new List<string>(cubes.Keys))
        {
            Table(0)[cube] = new Hashtable { { "-700110815", column++ }, { "-700107582", 1 } };
        }
        // The depot's price list (operation 4), cube id as 8 hex digits to its robot point and galaxy cash prices:
        // every cube of the cube list, a chassis cube 10 robot points, a movement cube 100, a weapon or module 250.
        foreach (KeyValuePair<string, Hashtable> cube in cubes)
        {
            uint id = Convert.ToUInt32(cube.Key, 16);
            bool chassis = id == 1;
            bool weapon = (int)cube.Value["-700084814"] != 0;
            Table(4)[id.ToString("x8")] = new Hashtable { { "-700084720", chassis ? 10 : weapon ? 250 : 100 }, { "-700084711", chassis ? 1 : weapon ? 5 : 2 } };
        }
        // The tiers (operation 7), in order: each one's robot ranking threshold, cost and name, and the healing a second
        // its robots take in their team's fusion shield (the shield engine's own 1000).
        Dictionary<string, Hashtable> tiers = Table(7);
        for (int i = 0; i < 10; i++)
        {
            tiers[i.ToString()] = new Hashtable { { "-700085550", (i + 1) * 1000f }, { "-700085556", i }, { "-700085711", "T" + (i + 1) }, { "-700085726", 1000 } };
        }
        // The player levels (operation 3), by level number from 0: the points a level starts at and
        // the CPU it allows.
        Dictionary<string, Hashtable> levels = Table(3);
        for (int i = 0; i < 30; i++)
        {
            levels[i.ToString()] = new Hashtable { { "-700085861", i * 1000 }, { "-700085775", 500 + i * 50 } };
        }
        // The fusion towers' upgrades (operation 55) by the towers a team holds, none to the battle's three: holding
        // them scales the weapons' protonivity by one, with no bonus.
        for (int i = 0; i <= 3; i++)
        {
            Table(55)[i.ToString()] = new Hashtable { { "protonivityMultiplier", 1f }, { "protonivityBonus", 0f } };
        }
        // The weapon stats (operation 47), from the data file: a header of sub-category keys, then
        // a row per stat, its key and one value per sub-category.
        Dictionary<string, Hashtable> weaponStats = Table(47);
        using (StreamReader reader = new StreamReader(typeof(GameServicesState).Assembly.GetManifestResourceStream("WeaponStats.txt")))
        {
            string[] subCategories = null;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] cells = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (cells.Length == 0) continue;
                if (subCategories == null) { subCategories = cells; continue; }
                for (int i = 1; i < cells.Length; i++)
                {
                    if (!weaponStats.ContainsKey(subCategories[i])) weaponStats[subCategories[i]] = new Hashtable();
                    weaponStats[subCategories[i]][cells[0]] = cells[i].Contains(",")
                        ? (object)Array.ConvertAll(cells[i].Split(','), v => float.Parse(v, CultureInfo.InvariantCulture))
                        : float.Parse(cells[i], CultureInfo.InvariantCulture);
                }
            }
        }
        // The premium packs the loading reads: six of them, each with its order, its price in galaxy cash and its
        // name, the days of premium time it gives (operation 65 buys one).
        Dictionary<string, Hashtable> packs = Table(67);
        int[] days = { 1, 3, 7, 14, 30, 90 };
        int[] prices = { 100, 250, 450, 800, 1500, 4000 };
        for (int i = 0; i < 6; i++)
        {
            packs[i.ToString()] = new Hashtable { { "-700162675", i }, { "-700162576", prices[i] }, { "-700162591", days[i].ToString() } };
        }
    }

    static Hashtable CubeStats(int category, int size, bool isDefault, string name)
    {
        return new Hashtable { { "-700085225", 100 }, { "-700066289", category == 0 ? 1 : 10 }, { "-700084840", 100 }, { "-700084814", category }, { "-700084886", size }, { "-700084970", isDefault }, { "-700084868", name } };
    }

    public bool Maintenance
    {
        get { return Environment.GetEnvironmentVariable("STANDIN_MAINTENANCE") == "1"; }
    }

    /// <summary>
    /// Whether a player of that name has signed in at some time.
    /// </summary>
    public bool HasAccount(string userName)
    {
        lock (accounts) return accounts.ContainsKey(userName);
    }

    public PlayerAccount AccountOf(string userName)
    {
        lock (accounts)
        {
            PlayerAccount account;
            if (!accounts.TryGetValue(userName, out account))
            {
                accounts[userName] = account = new PlayerAccount(userName, NewPlayerUnlocks());
            }
            return account;
        }
    }

    /// <summary>
    /// The cubes a new player may buy: every cube of the depot's price list.
    /// </summary>
    List<uint> NewPlayerUnlocks()
    {
        List<uint> unlocked = new List<uint>();
        foreach (string id in Table(4).Keys) unlocked.Add(Convert.ToUInt32(id, 16));
        return unlocked;
    }

    /// <summary>
    /// The table handed out by a web-services operation; empty until something is put in it.
    /// </summary>
    public Dictionary<string, Hashtable> Table(byte operationCode)
    {
        lock (tables)
        {
            Dictionary<string, Hashtable> table;
            if (!tables.TryGetValue(operationCode, out table))
            {
                tables[operationCode] = table = new Dictionary<string, Hashtable>();
            }
            return table;
        }
    }

    public void SignIn(GameSession session)
    {
        AccountOf(session.UserName);
        lock (sessions) sessions.Add(session);
    }

    public void SignOut(GameSession session)
    {
        lock (sessions) sessions.Remove(session);
        lock (channels)
        {
            foreach (List<GameSession> members in channels.Values) members.Remove(session);
        }
    }

    /// <summary>
    /// The signed-in peers of a player on one service.
    /// </summary>
    public List<GameSession> SessionsOf(string userName, string service)
    {
        lock (sessions) return sessions.FindAll(s => s.Service == service && string.Equals(s.UserName, userName, StringComparison.OrdinalIgnoreCase));
    }

    public void Join(string channel, GameSession session)
    {
        lock (channels)
        {
            List<GameSession> members;
            if (!channels.TryGetValue(channel, out members)) channels[channel] = members = new List<GameSession>();
            if (!members.Contains(session)) members.Add(session);
        }
    }

    public bool Leave(string channel, GameSession session)
    {
        lock (channels)
        {
            List<GameSession> members;
            return channels.TryGetValue(channel, out members) && members.Remove(session);
        }
    }

    public List<GameSession> Members(string channel)
    {
        lock (channels)
        {
            List<GameSession> members;
            return channels.TryGetValue(channel, out members) ? new List<GameSession>(members) : new List<GameSession>();
        }
    }
}
