using System;
using UnityEngine;
using Xunit;

// Premium (job 10): in the garage the player opens the premium screen with its shortcut key, picks a pack and
// buys it. Premium time costs Galaxy Cash, which is bought with real money; the payment stand-in never takes a
// payment, so the player has none and the screen answers with its not-enough-money dialog. The galaxy cash key
// opens the payment window, which asks the payment service for its page; the stand-in answers unpaid, so the
// window shows its shop-down dialog, and the pause key closes the window.
namespace Tests.Garage
{
public class Garage10Tests : IDisposable
{
    public Garage10Tests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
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
