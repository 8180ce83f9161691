// Stand-in room server of 003_PlayerEvriVex: the robot shop the lobby keeps. A player uploads the robot of one of
// the garage slots the game services keep for them ("GetHighDefImagesAsMarketPlacePicture": slot, title,
// description, PNG icon, build), and it becomes a shop robot with its own id. A search ("-700081645") answers the
// page asked for (page from 1, page size) of the robots whose name holds the search text, leaving out hidden
// robots of other players and, unless asked for, the robots the player bought; each robot goes out as the
// record the client reads (26 values). A robot's data ("-700081557": id) is its robot and colour data. Featuring
// ("SetFeaturedRequest"), hiding ("-700081505") and restoring ("-700082533") a robot set its flags; buying it
// counts the sale.
using System;
using System.Collections.Generic;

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
    }

    static readonly List<ShopRobot> robots = new List<ShopRobot>();
    static uint lastId;

    public static void Upload(RoomPlayer player, RoomMessage message)
    {
        uint slotId = message.GetUInt(0);
        PlayerAccount account = GameServicesServer.State.AccountOf(player.UserId);
        GarageSlot slot;
        lock (account.Slots)
        {
            account.Slots.TryGetValue((int)slotId, out slot);
        }
        if (slot == null)
        {
            player.Send(message.Type, false);
            return;
        }
        lock (robots)
        {
            robots.Add(new ShopRobot
            {
                Id = ++lastId, Owner = player.UserId, Slot = slotId, Title = message.GetString(1), Description = message.GetString(2),
                Icon = (byte[])message.Values[3], RobotData = slot.RobotData, ColorData = slot.ColorData, Tier = slot.Tier,
                Created = DateTime.UtcNow
            });
        }
        player.Send(message.Type, true);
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
                robot.Id, robot.Title, robot.Description, robot.Owner, 0d, 0d, 0u, 0u, 0u, (robot.Created - now).Ticks,
                true, string.Empty, 0L, robot.Sales, 0u, robot.Slot, (uint)robot.Tier, 0u, false, robot.Hidden,
                string.Empty, string.Empty, 0d, robot.Featured, string.Empty, !robot.Hidden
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

    public static void Sold(long robotId)
    {
        ShopRobot robot = Find((uint)robotId);
        if (robot != null) lock (robots) robot.Sales++;
    }

    static ShopRobot Find(uint id)
    {
        lock (robots)
        {
            return robots.Find(r => r.Id == id);
        }
    }
}
