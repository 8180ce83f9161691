// Stand-in battle server: the battle's three fusion towers (top, middle and bottom lane), a lane apart along z, their
// bodies on the lanes' line (x 0) level with the spawn points.
// Plain: the rules are only what the client's events carry. The towers' request is answered with each tower's
// compressed position and rotation and its owner (-1: none; else the team, as the lobby deals them), then their
// level and the unowned and owned health scales, from which the client gives each cube of a tower its health.
// A shot at a tower (the shot's data as at a player) goes to every player as destroyed tower cubes; a hit cube
// whose hits reach its health is lost, and the tower falls once one of its cubes or none is left, as the client
// counts a tower destroyed: the shooter's team captures it, and every player is told the tower respawned under
// its new owner (the tower's index, then the owner), with its cubes whole.
using System;
using System.Collections.Generic;
using System.IO;

public static class BattleTowers
{
    public const uint DestroyTowerCube = 42, FusionTowerRespawn = 93;
    public const int Level = 10;
    public const float UnownedScale = 0.5f, OwnedScale = 1f;
    // a tower's offset across and up (compressed, a sixteenth of a metre) that puts its body (its cube in cell (1, 1, 1),
    // 0.3 off the tower's point along each axis) on the lanes' line level with the spawn points
    const short TowerOffset = -5;

    static readonly int[] owners = { -1, -1, -1 };
    // each tower's damage taken by its cubes' grid positions
    static readonly Dictionary<int, int>[] damage = { new Dictionary<int, int>(), new Dictionary<int, int>(), new Dictionary<int, int>() };

    public static void NewMatch()
    {
        lock (owners)
        {
            for (int lane = 0; lane < owners.Length; lane++)
            {
                owners[lane] = -1;
                damage[lane].Clear();
            }
        }
    }

    public static byte[] Model()
    {
        MemoryStream towers = new MemoryStream();
        BinaryWriter w = new BinaryWriter(towers);
        lock (owners)
        {
            for (int lane = 0; lane < owners.Length; lane++)
            {
                w.Write(TowerOffset); w.Write(TowerOffset); w.Write((short)((lane - 1) * 320));
                w.Write((short)0); w.Write((short)0); w.Write((short)0);
                w.Write((sbyte)owners[lane]);
            }
        }
        w.Write(Level);
        w.Write(UnownedScale);
        w.Write(OwnedScale);
        return towers.ToArray();
    }

    // A shot's hit cubes from byte 68, each the tower's index, the grid position, the damage and the active flag.
    public static void Shot(BattlePlayer shooter, byte[] shot, byte[] destroyed)
    {
        BattleServer.ToAll(DestroyTowerCube, destroyed);
        int count = BitConverter.ToInt32(shot, 64);
        List<int> fallen = new List<int>();
        int team = BattleModes.Team(shooter);
        lock (owners)
        {
            for (int i = 0; i < count; i++)
            {
                int at = 68 + i * 12, lane = BitConverter.ToInt32(shot, at);
                if (lane < 0 || lane >= owners.Length || fallen.Contains(lane)) continue;
                int cube = shot[at + 4] | shot[at + 5] << 8 | shot[at + 6] << 16, taken;
                damage[lane].TryGetValue(cube, out taken);
                damage[lane][cube] = taken + BitConverter.ToInt32(shot, at + 7);
                int health = (int)Math.Ceiling(Level * (owners[lane] == -1 ? UnownedScale : OwnedScale)), lost = 0;
                foreach (int hit in damage[lane].Values) if (hit >= health) lost++;
                if (Lobby.TowerCubes() - lost > 1) continue;
                owners[lane] = team;
                damage[lane].Clear();
                fallen.Add(lane);
            }
        }
        foreach (int lane in fallen) BattleServer.ToAll(FusionTowerRespawn, new[] { (byte)lane, (byte)team });
    }
}
