// Stand-in for the game's Photon web services: the answers to the web-services operations, by
// operation code, in the shape the game's request classes read back. Account operations (anti-cheat
// data, garage slots and robots, settings) answer from the signed-in player's account; the catalog
// and configuration operations hand out the state's table for the operation under parameter 1.
// Operation 14 answers the player's roles (10 admin, 11 user, 12 moderator) as the account holds them; operation
// 36 the colour maps of the robots named under 38 (their players' selected slots) under 39.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public static class WebServices
{
    const short EACValidationFailed = 12;

    [GameOperation(GameServicesServer.WebServicesApp)]
    public static OperationResponse Handle(GameSession session, OperationRequest request)
    {
        PlayerAccount account = session.Account;
        Dictionary<byte, object> p = request.Parameters;
        GameServicesState state = GameServicesServer.State;
        switch (request.OperationCode)
        {
            case 14:
                return GameServicesServer.Answer(10, account.IsAdmin, 11, account.IsUser, 12, account.IsModerator);
            case 15:
                return GameServicesServer.Answer(1, account.PremiumSecondsLeft);
            case 18:
                return GameServicesServer.Answer(1, new Dictionary<string, string>(account.ChatValues), 2, account.ChatName, 7, account.ChatEnabled, 18, account.ChatVisible);
            case 19:
                account.ChatName = (string)p[2];
                account.ChatEnabled = Convert.ToBoolean(p[7]);
                account.ChatVisible = Convert.ToBoolean(p[18]);
                return GameServicesServer.Answer();
            case 20:
                return GameServicesServer.Answer(20, state.Maintenance, 19, string.Empty);
            case 30:
                return GameServicesServer.Answer();
            case 31:
                return GameServicesServer.Answer(34, state.ColorPalette);
            case 32:
            {
                GarageSlot slot = SlotOf(account, p[31]);
                if (slot == null) return GameServicesServer.Error(9, "no such slot");
                slot.ColorData = (byte[])p[33];
                return GameServicesServer.Answer();
            }
            case 33:
            {
                GarageSlot slot = SlotOf(state.AccountOf((string)p[38]), p[31]);
                if (slot == null) return GameServicesServer.Error(9, "no such slot");
                return GameServicesServer.Answer(33, slot.ColorData);
            }
            case 34:
                return GameServicesServer.Answer(36, state.Table(34));
            case 36:
            {
                // the colour maps of the match's robots named under 38: each player's selected slot's colours
                Dictionary<string, byte[]> colorMaps = new Dictionary<string, byte[]>();
                foreach (string robot in ((IDictionary<string, string>)p[38]).Keys)
                {
                    if (!state.HasAccount(robot)) continue;
                    PlayerAccount owner = state.AccountOf(robot);
                    GarageSlot slot = SlotOf(owner, owner.SelectedSlot);
                    if (slot != null) colorMaps[robot] = slot.ColorData;
                }
                return GameServicesServer.Answer(39, colorMaps);
            }
            case 37:
            {
                byte[] antiCheatData = (byte[])p[64];
                if (antiCheatData == null || antiCheatData.Length == 0) return GameServicesServer.Error(EACValidationFailed, "no anti-cheat data");
                account.AntiCheatData = antiCheatData;
                return GameServicesServer.Answer();
            }
            case 38:
            {
                lock (account.Slots)
                {
                    if (account.Slots.Count >= state.GarageSlotLimit) return GameServicesServer.Error(9, "garage slot limit reached");
                }
                GarageSlot slot = account.AddSlot();
                // the slot's unique id as the slot list gives it (40 high, 41 low), in figures
                return GameServicesServer.Answer(45, slot.Id, 42, slot.Name, 40, "0", 41, slot.Id.ToString());
            }
            case 39:
                lock (account.Slots)
                {
                    if (!account.Slots.Remove(Convert.ToInt32(p[45]))) return GameServicesServer.Error(9, "no such slot");
                }
                return GameServicesServer.Answer();
            case 40:
                return GarageSlots(account);
            case 41:
            {
                GarageSlot slot = SlotOf(account, p[45]);
                if (slot == null) return GameServicesServer.Error(9, "no such slot");
                slot.RobotData = (byte[])p[46];
                slot.ColorData = (byte[])p[33];
                slot.WeaponOrder = (int[])p[52];
                slot.ThumbnailVersion++;
                // the save's validation result: 0, the robot is taken as it is (the stand-in checks no building rules)
                return GameServicesServer.Answer(47, 0);
            }
            case 42:
            case 43:
            {
                GarageSlot slot = SlotOf(account, request.OperationCode == 42 ? account.SelectedSlot : p[45]);
                if (slot == null) return GameServicesServer.Error(9, "no such slot");
                return GameServicesServer.Answer(45, slot.Id, 56, slot.MovementCategories, 49, slot.RobotData, 50, slot.Tier, 51, slot.Cubes, 52, slot.WeaponOrder);
            }
            case 44:
                if (SlotOf(account, p[45]) == null) return GameServicesServer.Error(9, "no such slot");
                account.SelectedSlot = Convert.ToInt32(p[45]);
                return GameServicesServer.Answer(45, account.SelectedSlot);
            case 46:
            {
                GarageSlot slot = SlotOf(account, p[45]);
                if (slot == null) return GameServicesServer.Error(9, "no such slot");
                slot.Name = (string)p[42];
                return GameServicesServer.Answer();
            }
            case 51:
                return GameServicesServer.Answer(1, state.PowerBarRefillTime);
            case 55:
                return GameServicesServer.Answer(1, state.Table(55), 2, state.FusionBonusFromMinute, 3, state.FusionBonusToMinute);
            case 59:
                return GameServicesServer.Answer(1, account.LeagueBefore, 2, account.LeagueExperience, 3, account.League, 4, account.LeagueScore,
                    5, account.SeasonActive, 6, account.LeagueRewardsPending, 7, account.LeagueRatio);
            case 60:
                return GameServicesServer.Answer(1, (int)state.GarageSlotLimit);
            case 61:
            {
                // The badge awarded last is told once: seeing it marks it seen. What it unlocks is shown (the unlocked
                // items reloaded, then the level-up asked for) for a badge not yet seen or a level not yet told.
                bool shown = !account.BadgeSeen || LevelUps.Pending(account);
                account.BadgeSeen = true;
                return GameServicesServer.Answer(1, account.AwardedBadge >= 0, 2, account.AwardedBadge, 3, shown);
            }
            case 57:
                return GameServicesServer.Answer(1, new Dictionary<string, object> { { "-700081181", state.LeagueLevel }, { "-700081191", state.RankedTier } });
            default:
                return GameServicesServer.Answer(1, state.Table(request.OperationCode));
        }
    }

    static GarageSlot SlotOf(PlayerAccount account, object id)
    {
        GarageSlot slot;
        lock (account.Slots) return account.Slots.TryGetValue(Convert.ToInt32(id), out slot) ? slot : null;
    }

    static OperationResponse GarageSlots(PlayerAccount account)
    {
        Dictionary<int, Hashtable> slots = new Dictionary<int, Hashtable>();
        lock (account.Slots)
        {
            foreach (GarageSlot slot in account.Slots.Values)
            {
                slots[slot.Id] = new Hashtable
                {
                    { "Name", slot.Name }, { "RobotTier", slot.Tier }, { "NumberCubes", slot.Cubes },
                    { "CanBeRewarded", slot.CanBeRewarded }, { "CrfId", (int)slot.CrfId }, { "BlueprintIsBlueprintRated", slot.BlueprintRated },
                    { "SunkCubes", new Dictionary<string, int>() }, { "MovementCategories", slot.MovementCategories },
                    { "UniqueSlotIdHigh", 0L }, { "UniqueSlotIdLow", (long)slot.Id },
                    { "ThumbNailSchemaVersion", slot.ThumbnailVersion }, { "RobotRanking", 0f }
                };
            }
        }
        return GameServicesServer.Answer(43, account.SelectedSlot, 44, slots);
    }
}
