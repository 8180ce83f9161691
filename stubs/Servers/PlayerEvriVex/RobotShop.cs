// Stand-in room server of PlayerEvriVex: the robot shop the lobby keeps. A player uploads the robot of one of
// the garage slots the game services keep for them ("GetHighDefImagesAsMarketPlacePicture": slot, title,
// description, PNG icon, build), and it becomes a shop robot with its own id. A search ("-700081645") answers the
// page asked for (page from 1, page size) of the robots whose name holds the search text, leaving out hidden
// robots of other players and, unless asked for, the robots the player bought; each robot goes out as the
// record the client reads (26 values). A robot's data ("-700081557": id) is its robot and colour data. Featuring
// ("SetFeaturedRequest"), hiding ("-700081505") and restoring ("-700082533") a robot set its flags.
// A robot's robot-point price is what its cubes cost in the cube depot (operation 4's table), its galaxy-cash
// price its tier (the record's build cost and tier, priced by the client with the tiers' multipliers of 1, no
// discount and no added galaxy-cash score). Buying it takes
// the price from the buyer's wallet (refused when the wallet can't pay) and puts the robot in a new garage slot of
// the buyer that names the shop robot; the owner earns the price. The owner's earnings ("-700083182") are the
// robot points and galaxy cash not yet collected and the number of robots sold for each; collecting them
// ("KingOfTheHillScoreQ") puts the money in the owner's wallet and answers what was collected. Selling the robot
// of a garage slot ("SellRobotRequest": slot) empties the slot, takes its cubes from the player's cubes and pays
// their robot-point prices at the depot's sell scale (operation 5's table), rounded up. Rating the shop robot of a
// garage slot ("-700082576": slot, rating, reaction) keeps the rating once a slot and counts it in the robot's
// average. A player has MaxUploads robots in the shop at most: the upload limits ("-700082964") are the robots the
// player has in the shop and that maximum, and an upload past it is refused.
using System;
using System.Collections.Generic;
using System.IO;
using ExitGames.Client.Photon;

public static class RobotShop
{
    sealed class ShopRobot
    {
        public uint Id;
        public string Owner;
        public uint Slot;
        public string Title;
        public string Description;
        public byte[] Icon;
        public byte[] RobotData;
        public byte[] ColorData;
        public int Tier;
        public DateTime Created;
        public bool Featured;
        public bool Hidden;
        public uint Sales;
        public uint Price;
        public double RatingTotal;
        public uint Ratings;
    }

    // a player's uncollected earnings: robot points, galaxy cash, robots sold for each
    sealed class Earnings
    {
        public uint RobotPoints;
        public uint GalaxyCash;
        public uint SoldForRobotPoints;
        public uint SoldForGalaxyCash;
    }

    const int MaxUploads = 5;
    const string SoftPrice = "-700084720";
    const string SellSettings = "-700086172";
    const string SellScale = "-700086185";
    static readonly List<ShopRobot> robots = new List<ShopRobot>();
    static readonly Dictionary<string, Earnings> earnings = new Dictionary<string, Earnings>();
    static uint lastId;

    /// <summary>
    /// The id of each cube of the robot data (a count, then each cube's id, place and orientation).
    /// </summary>
    static List<uint> CubeIds(byte[] robotData)
    {
        List<uint> ids = new List<uint>();
        if (robotData == null || robotData.Length == 0) return ids;
        using (BinaryReader reader = new BinaryReader(new MemoryStream(robotData)))
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                ids.Add(reader.ReadUInt32());
                reader.ReadBytes(4);
            }
        }
        return ids;
    }

    /// <summary>
    /// The depot's price table entry of each cube of the robot data; a cube not in the depot has none.
    /// </summary>
    static List<Hashtable> CubePrices(byte[] robotData)
    {
        List<Hashtable> prices = new List<Hashtable>();
        Dictionary<string, Hashtable> depot = GameServicesServer.State.Table(4);
        foreach (uint id in CubeIds(robotData))
        {
            Hashtable price;
            if (depot.TryGetValue(id.ToString("x8"), out price)) prices.Add(price);
        }
        return prices;
    }

    public static void Upload(RoomPlayer player, RoomMessage message)
    {
        uint slotId = message.GetUInt(0);
        PlayerAccount account = GameServicesServer.State.AccountOf(player.UserId);
        GarageSlot slot;
        lock (account.Slots)
        {
            account.Slots.TryGetValue((int)slotId, out slot);
        }
        if (slot == null || Uploads(player.UserId) >= MaxUploads)
        {
            player.Send(message.Type, false);
            return;
        }
        uint price = 0;
        foreach (Hashtable cube in CubePrices(slot.RobotData)) price += Convert.ToUInt32(cube[SoftPrice]);
        lock (robots)
        {
            robots.Add(new ShopRobot
            {
                Id = ++lastId, Owner = player.UserId, Slot = slotId, Title = message.GetString(1), Description = message.GetString(2),
                Icon = (byte[])message.Values[3], RobotData = slot.RobotData, ColorData = slot.ColorData, Tier = slot.Tier,
                Created = DateTime.UtcNow, Price = price
            });
        }
        player.Send(message.Type, true);
    }

    static uint Uploads(string owner)
    {
        lock (robots) return (uint)robots.FindAll(r => r.Owner == owner).Count;
    }

    public static void UploadLimits(RoomPlayer player, RoomMessage message)
    {
        player.Send(message.Type, Uploads(player.UserId), (uint)MaxUploads);
    }

    public static void Search(RoomPlayer player, RoomMessage message, ICollection<long> bought)
    {
        int page = message.GetInt(0);
        int pageSize = message.GetInt(1);
        bool includeOwned = (bool)message.Values[11];
        string text = message.GetString(13) ?? string.Empty;
        List<ShopRobot> found = new List<ShopRobot>();
        lock (robots)
        {
            foreach (ShopRobot robot in robots)
            {
                if (robot.Hidden && robot.Owner != player.UserId) continue;
                if (!includeOwned && bought.Contains(robot.Id)) continue;
                if (robot.Title.IndexOf(text, StringComparison.OrdinalIgnoreCase) < 0) continue;
                found.Add(robot);
            }
        }
        int first = Math.Max(page - 1, 0) * pageSize;
        List<ShopRobot> pageRobots = found.GetRange(Math.Min(first, found.Count), Math.Max(Math.Min(pageSize, found.Count - first), 0));
        List<object> answer = new List<object> { pageRobots.Count };
        DateTime now = DateTime.UtcNow;
        foreach (ShopRobot robot in pageRobots)
        {
            answer.AddRange(new object[]
            {
                robot.Id, robot.Title, robot.Description, robot.Owner, 0d, robot.Ratings == 0 ? 0d : robot.RatingTotal / robot.Ratings, 0u, 0u, 0u,
                (robot.Created - now).Ticks, true, string.Empty, 0L, robot.Sales, 0u, robot.Price, (uint)robot.Tier, 0u, false,
                robot.Hidden, string.Empty, string.Empty, 1d, robot.Featured, string.Empty, !robot.Hidden
            });
        }
        player.Send(message.Type, answer.ToArray());
    }

    public static void RobotData(RoomPlayer player, RoomMessage message)
    {
        ShopRobot robot = Find(message.GetUInt(0));
        if (robot == null) player.Send(message.Type, new byte[0], new byte[0]);
        else player.Send(message.Type, robot.RobotData, robot.ColorData);
    }

    public static void SetFeatured(RoomPlayer player, RoomMessage message, bool featured)
    {
        ShopRobot robot = Find(message.GetUInt(0));
        if (robot != null) lock (robots) robot.Featured = featured;
        player.Send(message.Type, robot != null);
    }

    public static void SetHidden(RoomPlayer player, RoomMessage message, bool hidden)
    {
        ShopRobot robot = Find(message.GetUInt(0));
        if (robot != null) lock (robots) robot.Hidden = hidden;
        player.Send(message.Type, robot != null);
    }

    /// <summary>
    /// Sells the robot to the player for robot points (transaction type 0) or galaxy cash (1); false when there
    /// is no such robot or the player's wallet can't pay.
    /// </summary>
    public static bool Buy(RoomPlayer player, long robotId, int transactionType)
    {
        ShopRobot robot = Find((uint)robotId);
        if (robot == null) return false;
        bool withCash = transactionType == 1;
        uint price = withCash ? (uint)robot.Tier : robot.Price;
        PlayerAccount buyer = GameServicesServer.State.AccountOf(player.UserId);
        lock (buyer.Cubes)
        {
            if ((withCash ? buyer.HardCurrency : buyer.SoftCurrency) < price) return false;
            if (withCash) buyer.HardCurrency -= price;
            else buyer.SoftCurrency -= price;
        }
        GarageSlot slot = buyer.AddSlot();
        slot.Name = robot.Title;
        slot.RobotData = robot.RobotData;
        slot.ColorData = robot.ColorData;
        slot.Tier = robot.Tier;
        slot.CrfId = robot.Id;
        lock (robots) robot.Sales++;
        lock (earnings)
        {
            Earnings owed = EarningsOf(robot.Owner);
            if (withCash) { owed.GalaxyCash += price; owed.SoldForGalaxyCash++; }
            else { owed.RobotPoints += price; owed.SoldForRobotPoints++; }
        }
        return true;
    }

    static Earnings EarningsOf(string owner)
    {
        Earnings owed;
        if (!earnings.TryGetValue(owner, out owed)) earnings[owner] = owed = new Earnings();
        return owed;
    }

    public static void ShowEarnings(RoomPlayer player, RoomMessage message)
    {
        lock (earnings)
        {
            Earnings owed = EarningsOf(player.UserId);
            player.Send(message.Type, owed.RobotPoints, owed.GalaxyCash, owed.SoldForRobotPoints, owed.SoldForGalaxyCash);
        }
    }

    public static void CollectEarnings(RoomPlayer player, RoomMessage message)
    {
        Earnings owed;
        lock (earnings)
        {
            owed = EarningsOf(player.UserId);
            earnings.Remove(player.UserId);
        }
        PlayerAccount account = GameServicesServer.State.AccountOf(player.UserId);
        lock (account.Cubes)
        {
            account.SoftCurrency += owed.RobotPoints;
            account.HardCurrency += owed.GalaxyCash;
        }
        player.Send(message.Type, owed.RobotPoints, owed.GalaxyCash, owed.SoldForRobotPoints, owed.SoldForGalaxyCash);
    }

    public static void SellSlotRobot(RoomPlayer player, RoomMessage message)
    {
        PlayerAccount account = GameServicesServer.State.AccountOf(player.UserId);
        GarageSlot slot;
        lock (account.Slots) account.Slots.TryGetValue((int)message.GetUInt(0), out slot);
        if (slot == null)
        {
            player.Send(message.Type);
            return;
        }
        Hashtable sellSettings;
        float sellScale = GameServicesServer.State.Table(5).TryGetValue(SellSettings, out sellSettings) ? Convert.ToSingle(sellSettings[SellScale]) : 0f;
        uint paid = 0;
        foreach (Hashtable cube in CubePrices(slot.RobotData)) paid += (uint)Math.Ceiling(Convert.ToUInt32(cube[SoftPrice]) * sellScale);
        List<uint> sold = CubeIds(slot.RobotData);
        slot.RobotData = new byte[0];
        slot.ColorData = new byte[0];
        slot.CrfId = 0;
        lock (account.Cubes)
        {
            account.SoftCurrency += paid;
            // the robot's cubes leave the account, as the depot's sold cubes do (those the account holds)
            foreach (uint id in sold)
            {
                uint held;
                if (account.Cubes.TryGetValue(id, out held) && held > 0) account.Cubes[id] = held - 1;
            }
        }
        player.Send(message.Type, paid);
    }

    public static void Rate(RoomPlayer player, RoomMessage message)
    {
        PlayerAccount account = GameServicesServer.State.AccountOf(player.UserId);
        GarageSlot slot;
        lock (account.Slots) account.Slots.TryGetValue((int)message.GetUInt(0), out slot);
        ShopRobot robot = slot == null ? null : Find(slot.CrfId);
        if (robot == null || slot.BlueprintRated)
        {
            player.Send(message.Type, false);
            return;
        }
        slot.BlueprintRated = true;
        lock (robots)
        {
            robot.RatingTotal += message.GetUInt(1);
            robot.Ratings++;
        }
        player.Send(message.Type, true);
    }

    static ShopRobot Find(uint id)
    {
        lock (robots)
        {
            return robots.Find(r => r.Id == id);
        }
    }
}
