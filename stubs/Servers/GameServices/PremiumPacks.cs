// Stand-in for the game's Photon web services: operation 65, a premium pack bought with galaxy cash. The pack of
// order 76 (table 67: its price in galaxy cash, its name the days it gives) is refused when the wallet can't pay;
// else its price is taken and its days added to the premium time, and the premium time left (8 days, 13 hours,
// 14 minutes, 15 seconds) and the galaxy cash left are answered under 77.
using System;
using ExitGames.Client.Photon;

public static class PremiumPacks
{
    const string Price = "-700162576", Name = "-700162591", CashLeft = "-700082120";

    [GameOperation(GameServicesServer.WebServicesApp, 65)]
    public static OperationResponse Buy(GameSession session, OperationRequest request)
    {
        PlayerAccount account = session.Account;
        Hashtable pack = GameServicesServer.State.Table(67)[request.Parameters[76].ToString()];
        uint price = Convert.ToUInt32(pack[Price]);
        lock (account.Cubes)
        {
            if (account.HardCurrency < price) return GameServicesServer.Error(9, "not enough galaxy cash");
            account.HardCurrency -= price;
            account.PremiumSecondsLeft += int.Parse((string)pack[Name]) * 86400;
            TimeSpan left = TimeSpan.FromSeconds(account.PremiumSecondsLeft);
            return GameServicesServer.Answer(77, new Hashtable { { (byte)8, left.Days }, { (byte)13, left.Hours }, { (byte)14, left.Minutes },
                { (byte)15, left.Seconds }, { CashLeft, (int)account.HardCurrency } });
        }
    }
}
