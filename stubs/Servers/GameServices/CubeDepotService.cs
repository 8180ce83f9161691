// Stand-in for the game's Photon web services: the player's wallet and cubes, and the cube depot's
// cart. Operation 66 answers the wallet (74 robot points, 75 galaxy cash); operation 16 the cubes held
// (16: cube id to count); operation 64 buys and sells the cubes of a cart (72: cube id as 8 hex digits
// to its packed counts: bought with robot points in bits 0-9, with galaxy cash in bits 10-19, sold in
// bits 20-29) at the depot's prices (operation 4's table), sold cubes bringing their robot point
// price times the sell scale (operation 5's table), rounded up; it answers the new counts of those
// cubes (73) and the wallet (74, 75). A cart the wallet can't pay, a cube not in the depot or a sale
// of cubes not held is refused, and nothing changes.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public static class CubeDepotService
{
    const short UnexpectedError = 9;
    const string SoftPrice = "-700084720";
    const string HardPrice = "-700084711";
    const string SellSettings = "-700086172";
    const string SellScale = "-700086185";

    [GameOperation(GameServicesServer.WebServicesApp, 66)]
    public static OperationResponse Wallet(GameSession session, OperationRequest request)
    {
        PlayerAccount account = session.Account;
        lock (account.Cubes) return GameServicesServer.Answer(74, (int)account.SoftCurrency, 75, (int)account.HardCurrency);
    }

    [GameOperation(GameServicesServer.WebServicesApp, 16)]
    public static OperationResponse Cubes(GameSession session, OperationRequest request)
    {
        PlayerAccount account = session.Account;
        Dictionary<int, int> cubes = new Dictionary<int, int>();
        lock (account.Cubes)
        {
            foreach (KeyValuePair<uint, uint> held in account.Cubes) cubes[(int)held.Key] = (int)held.Value;
        }
        return GameServicesServer.Answer(16, cubes);
    }

    [GameOperation(GameServicesServer.WebServicesApp, 64)]
    public static OperationResponse BuyCubes(GameSession session, OperationRequest request)
    {
        PlayerAccount account = session.Account;
        Dictionary<string, int> cart = (Dictionary<string, int>)request.Parameters[72];
        Dictionary<string, Hashtable> prices = GameServicesServer.State.Table(4);
        Hashtable sellSettings;
        float sellScale = GameServicesServer.State.Table(5).TryGetValue(SellSettings, out sellSettings) ? Convert.ToSingle(sellSettings[SellScale]) : 0f;
        lock (account.Cubes)
        {
            long soft = account.SoftCurrency;
            long hard = account.HardCurrency;
            Dictionary<uint, uint> counts = new Dictionary<uint, uint>();
            foreach (KeyValuePair<string, int> item in cart)
            {
                Hashtable price;
                if (!prices.TryGetValue(item.Key, out price)) return GameServicesServer.Error(UnexpectedError, "cube not in the depot");
                uint id = Convert.ToUInt32(item.Key, 16);
                uint packed = (uint)item.Value;
                uint bought = (packed & 1023) + ((packed >> 10) & 1023);
                uint sold = (packed >> 20) & 1023;
                uint held;
                account.Cubes.TryGetValue(id, out held);
                if (sold > held) return GameServicesServer.Error(UnexpectedError, "selling cubes not held");
                uint softPrice = Convert.ToUInt32(price[SoftPrice]);
                soft -= (packed & 1023) * (long)softPrice;
                hard -= ((packed >> 10) & 1023) * (long)Convert.ToUInt32(price[HardPrice]);
                soft += sold * (long)Math.Ceiling(softPrice * sellScale);
                counts[id] = held + bought - sold;
            }
            if (soft < 0 || hard < 0) return GameServicesServer.Error(UnexpectedError, "not enough currency");
            account.SoftCurrency = (uint)soft;
            account.HardCurrency = (uint)hard;
            Dictionary<string, int> answer = new Dictionary<string, int>();
            foreach (KeyValuePair<uint, uint> count in counts)
            {
                account.Cubes[count.Key] = count.Value;
                answer[count.Key.ToString("x8")] = (int)count.Value;
            }
            return GameServicesServer.Answer(73, answer, 74, (int)soft, 75, (int)hard);
        }
    }
}
