using System;
using UnityEngine;
using Xunit;

// Redeeming a code: in the garage, the player clicks the enter-code button, types a promotion code into
// the enter-code screen's field and clicks its confirm button; the room server takes the code, and once the garage
// has reloaded the player's data the screen clears the field and shows its success panel, the garage's wallet shows
// the code's robot points, and they buy a cube the depot refused before. A wrong code is refused with an error
// window, the field keeping it.
namespace Tests.Garage
{
public class RedeemCodeTests : IDisposable
{
    public RedeemCodeTests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    // the enter-code button clicked, the code typed and the screen's confirm button clicked
    static void Confirm(EnterCodeScreen screen, string code)
    {
        UIStandIn.Click(GameObject.Find("EnterCodeButton"));
        EngineHost.RunFrames(1);
        UIStandIn.Type(screen.codeInput, code);
        UIStandIn.Click(GameObject.Find("EnterCodeScreen/Confirm"));
    }

    [Fact]
    public void ARedeemedCodeShowsTheSuccessPanelAndAWrongOneIsRefused()
    {
        string code = "PROMO" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
        Environment.SetEnvironmentVariable("STANDIN_PROMO_CODES", code + "=100:RP");
        string user = "redeem-" + Guid.NewGuid().ToString("N");
        PlayerAccount account = GameServicesServer.State.AccountOf(user);
        account.SoftCurrency = 200;
        GarageLogIn.LogIn(user);
        GarageRoot.WaitUntilOpen();
        EnterCodeScreen screen = Tests.Social.GarageScene.Find<EnterCodeScreen>();
        WalletWidget wallet = Tests.Social.GarageScene.Find<WalletWidget>();
        Assert.True(Frames.RunUntil(() => wallet.rpTotalLabel.text == "200", 5), "the wallet never showed the robot points");

        // a laser cube (250) past the 200 robot points is refused by the depot's cart
        CubeDepot depot = GarageDepot.Open();
        GarageDepot.ShowCategory(depot, CubeCategory.Hardware);
        GarageDepot.AddToCart(depot, 2);
        Assert.True(depot.GetComponentInChildren<DepotCartLayout>().notEnoughGCDialog.gameObject.activeSelf);

        Confirm(screen, code);
        Assert.True(Frames.RunUntil(() => screen.successPanel.activeSelf, 20), "the code was never redeemed\n" + GarageDepot.Errors());
        Assert.Equal(string.Empty, screen.codeInput.value);

        // the code's 100 robot points buy it, once the wallet shows them
        Assert.True(Frames.RunUntil(() => wallet.rpTotalLabel.text == "300", 20), "the wallet never showed the code's robot points");
        GarageDepot.AddToCart(depot, 2);
        GarageDepot.Confirm(depot);
        Assert.True(Frames.RunUntil(() => { lock (account.Cubes) return account.Cubes.ContainsKey(2); }, 20), "the code's robot points never bought the cube\n" + GarageDepot.Errors());
        Assert.Equal(50u, account.SoftCurrency);
        Assert.True(Frames.RunUntil(() => wallet.rpTotalLabel.text == "50", 20), "the wallet never showed the robot points left");

        Confirm(screen, "WRONG" + code);
        Assert.True(Frames.RunUntil(() => GameObject.Find("GenericErrorDialogue(Clone)") != null, 20), "the wrong code was not refused");
        Assert.False(screen.successPanel.activeSelf);
        Assert.Equal("WRONG" + code, screen.codeInput.value);
    }
}
}
