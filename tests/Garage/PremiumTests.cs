using System;
using UnityEngine;
using Xunit;

// Premium: in the garage the player opens the premium screen with its shortcut key, picks a pack and
// buys it with Galaxy Cash. Galaxy Cash is bought with real money; the payment stand-in never takes a payment, so
// the player has only what the servers' state gives them. With too little the screen answers with its
// not-enough-money dialog, which its cancel button closes; with enough it asks in its confirm dialog, whose cancel
// buys nothing and whose confirm buys the pack: the web services take its price, the garage's wallet shows the cash
// left and the screen the premium time, counting down. A second pack adds to the first, and the next start shows
// the sum. The galaxy cash key opens the payment window, which asks the payment service for its page; the stand-in
// answers unpaid, so the window shows its shop-down dialog, and the pause key closes the window.
namespace Tests.Garage
{
public class PremiumTests : IDisposable
{
    public PremiumTests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    // the premium key pressed until the screen shows
    static BuyPremiumView Open()
    {
        BuyPremiumView view = Tests.Social.GarageScene.Find<BuyPremiumView>();
        GarageRoot.Press(-700088921);
        Assert.True(Frames.RunUntil(() => view.IsActive(), 10), "the premium screen never opened");
        EngineHost.RunFrames(1);
        return view;
    }

    // the screen's Purchase button clicked until one of its dialogs shows (its buttons start a frame on)
    static void Purchase(BuyPremiumView view)
    {
        UIStandIn.Click(Array.Find(view.GetComponentsInChildren<UIGenericButtonBroadcaster>(), b => b.buttonType == ButtonType.Purchase).gameObject);
        Assert.True(Frames.RunUntil(() => view.confirmDialog.gameObject.activeSelf || view.notEnoughMoneyDialog.gameObject.activeSelf, 20), "no dialog\n" + GarageDepot.Errors());
        EngineHost.RunFrames(1);
    }

    // Purchase and the confirm dialog's Confirm clicked: the wallet shows the cash left and the screen the premium
    // time bought, counting down from its hours
    static void Confirm(BuyPremiumView view, WalletWidget wallet, string cashLeft, int hours)
    {
        Purchase(view);
        UIStandIn.Click(view.confirmDialog.transform.Find("Confirm").gameObject);
        Assert.True(Frames.RunUntil(() => wallet.gcTotalLabel.text == cashLeft, 20), "the galaxy cash never went to " + cashLeft + "\n" + GarageDepot.Errors());
        Assert.True(Frames.RunUntil(() => Hours(view) >= hours - 1, 5), "the premium time bought is not shown: " + Hours(view));
        Assert.InRange(Hours(view), hours - 1, hours);
    }

    // the premium time the screen shows, in whole hours
    static int Hours(BuyPremiumView view)
    {
        return int.Parse(view.daysLabel.text) * 24 + int.Parse(view.hoursLabel.text);
    }

    [Fact]
    public void GalaxyCashBuysPremiumTimeThatAddsUpAndIsThereAtTheNextStart()
    {
        string user = "premiumcash-" + Guid.NewGuid().ToString("N");
        GameServicesServer.State.AccountOf(user).HardCurrency = 1000;
        GarageLogIn.LogIn(user);
        GarageRoot.WaitUntilOpen();
        WalletWidget wallet = Tests.Social.GarageScene.Find<WalletWidget>();
        Assert.True(Frames.RunUntil(() => wallet.gcTotalLabel.text == "1000", 5), "the wallet never showed the galaxy cash");
        BuyPremiumView view = Open();

        // pack 1 (3 days, 250): the confirm dialog's Cancel buys nothing, its Confirm buys it
        UIStandIn.Click(view.checkboxGroup.checkboxes[1].gameObject);
        Purchase(view);
        Assert.True(view.confirmDialog.gameObject.activeSelf, "no confirm dialog");
        UIStandIn.Click(view.confirmDialog.transform.Find("Cancel").gameObject);
        Assert.False(view.confirmDialog.gameObject.activeSelf);
        Frames.RunUntil(() => false, 1);
        Assert.Equal("1000", wallet.gcTotalLabel.text);
        Confirm(view, wallet, "750", 72);

        // pack 0 (1 day, 100) adds to it
        UIStandIn.Click(view.checkboxGroup.checkboxes[0].gameObject);
        Confirm(view, wallet, "650", 96);

        // pack 4 (1500) is past the 650 left
        UIStandIn.Click(view.checkboxGroup.checkboxes[4].gameObject);
        Purchase(view);
        Assert.True(view.notEnoughMoneyDialog.gameObject.activeSelf, "no not-enough-money dialog");
        Assert.False(view.confirmDialog.gameObject.activeSelf);
        UIStandIn.Click(view.notEnoughMoneyDialog.transform.Find("Cancel").gameObject);
        Assert.False(view.notEnoughMoneyDialog.gameObject.activeSelf);

        // at the next start the premium screen shows the four days
        GarageLogIn.LogIn(user);
        GarageRoot.WaitUntilOpen();
        view = Open();
        Assert.True(Frames.RunUntil(() => Hours(view) >= 95, 5), "the premium time is gone at the next start: " + Hours(view));
        Assert.InRange(Hours(view), 95, 96);
    }

    [Fact]
    public void BuyingPremiumWithoutGalaxyCashShowsTheNotEnoughMoneyDialog()
    {
        GarageLogIn.LogIn("premium-" + Guid.NewGuid().ToString("N"));
        GarageRoot.WaitUntilOpen();
        BuyPremiumView view = Tests.Social.GarageScene.Find<BuyPremiumView>();
        GarageRoot.Press(-700088921);
        Assert.True(Frames.RunUntil(() => view.IsActive(), 10), "the premium screen never opened");

        EngineHost.RunFrames(1);
        UIStandIn.Click(view.checkboxGroup.checkboxes[2].gameObject);
        UIStandIn.Click(Array.Find(view.GetComponentsInChildren<UIGenericButtonBroadcaster>(), b => b.buttonType == ButtonType.Purchase).gameObject);
        Assert.True(Frames.RunUntil(() => view.notEnoughMoneyDialog.gameObject.activeSelf, 20), "no not-enough-money dialog\n" + string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception"))));
        Assert.False(view.confirmDialog.gameObject.activeSelf);
    }

    [Fact]
    public void GalaxyCashGetsTheUnpaidAnswerAndCloses()
    {
        GarageLogIn.LogIn("galaxycash-" + Guid.NewGuid().ToString("N"));
        GarageRoot.WaitUntilOpen();
        GarageRoot.Press(-700118346);
        Assert.NotNull(GameObject.Find("XsollaUWekKitGUI"));
        Func<GameObject> shopDown = () => GameObject.Find("SHOP_DOWN_DIALOGUE_PATH(Clone)/graphicHolder");
        Assert.True(Frames.RunUntil(() => shopDown() != null, 20), "no unpaid answer\n" + string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception"))));

        GarageRoot.Press(-700111107);
        Assert.Null(GameObject.Find("XsollaUWekKitGUI"));
        lock (EngineHost.Log) Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Error") || line.StartsWith("Exception"));
    }
}
}
