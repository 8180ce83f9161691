using System;
using ExitGames.Client.Photon;
using Mothership;
using UnityEngine;
using Xunit;

// The robot shop (job 11): in the garage the player uploads the slot's robot with the upload button and the
// submission dialog, goes to the shop and finds it by the title typed into its search. Another player buys it
// with the list's robot-point button and the purchase dialog's confirm: the price goes from the wallet and the
// robot into a new garage slot; its owner then collects the earnings in the shop. Selling the slot's robot pays
// its cubes.
namespace Tests.Garage
{
public class Garage11Tests : IDisposable
{
    const int RobotShopKey = -700118281;

    public Garage11Tests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    static string Errors()
    {
        return string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception")));
    }

    /// <summary>
    /// The garage scene's view of the type, shown or hidden.
    /// </summary>
    static T SceneView<T>() where T : Component
    {
        return Tests.Social.GarageScene.Find<T>();
    }

    /// <summary>
    /// Clicks the view's button that sends the type.
    /// </summary>
    static void Press(Component view, ButtonType type)
    {
        EngineHost.RunFrames(1);
        UIStandIn.Click(Array.Find(view.GetComponentsInChildren<UIGenericButtonBroadcaster>(), b => b.buttonType == type).gameObject);
    }

    static RobotShopCommunityListView Shop()
    {
        GarageRoot.WaitUntilOpen();
        GarageRoot.Press(RobotShopKey);
        return SceneView<RobotShopCommunityListView>();
    }

    /// <summary>
    /// From the garage to the shop, its community list searched for the title until the robot is listed.
    /// </summary>
    static RobotShopCommunityListView Search(string title)
    {
        RobotShopCommunityListView list = Shop();
        UIStandIn.Type(list.searchInput, title);
        UIStandIn.Submit(list.searchInput);
        Func<bool> listed = () =>
        {
            foreach (RobotShopCommunityItemView entry in list.itemTemplate.transform.parent.GetComponentsInChildren<RobotShopCommunityItemView>())
            {
                if (entry != list.itemTemplate && entry.crfItemData != null && entry.crfItemData.GetItemData().GetName() == title) return true;
            }
            return false;
        };
        Assert.True(Frames.RunUntil(listed, 20), "the robot is not listed\n" + Errors());
        return list;
    }

    /// <summary>
    /// From the garage, the slot's robot put in the shop under a new title: the upload button, the title typed into
    /// the submission dialog and its confirm; once the shop lists it.
    /// </summary>
    static string Upload()
    {
        GarageRoot.WaitUntilOpen();
        RobotSubmissionView submission = SceneView<RobotSubmissionView>();
        TriggerUploadView upload = SceneView<TriggerUploadView>();
        UIStandIn.Click(upload.gameObject);
        Assert.True(Frames.RunUntil(() => submission.gameObject.activeSelf, 20), "no submission dialog\n" + Errors() + upload.errorLabel.text);
        string title = "robot-" + Guid.NewGuid().ToString("N");
        UIStandIn.Type(submission.nameInput, title);
        Press(submission, ButtonType.Confirm);
        Search(title);
        return title;
    }

    /// <summary>
    /// A robot of two laser cubes (id 3), the depot selling them at 250 robot points (5 galaxy cash) each.
    /// </summary>
    static byte[] TwoLaserCubes()
    {
        GameServicesServer.State.Table(4)["00000003"] = new Hashtable { { "-700084720", 250 }, { "-700084711", 5 } };
        System.IO.MemoryStream robot = new System.IO.MemoryStream();
        using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(robot))
        {
            writer.Write(2);
            writer.Write(3u); writer.Write(new byte[] { 0, 0, 0, 0 });
            writer.Write(3u); writer.Write(new byte[] { 1, 0, 0, 0 });
        }
        return robot.ToArray();
    }

    /// <summary>
    /// A seller's robot of two laser cubes (500 robot points) put in the shop from the seller's garage, and a
    /// buyer holding the robot points given, from the garage, asking to buy it with robot points in the shop;
    /// the purchase dialogs.
    /// </summary>
    static RobotShopTransactionView OfferToBuy(uint robotPoints, out string seller, out PlayerAccount account, out string title)
    {
        seller = "seller-" + Guid.NewGuid().ToString("N");
        string buyer = "buyer-" + Guid.NewGuid().ToString("N");
        account = GameServicesServer.State.AccountOf(buyer);
        account.SoftCurrency = robotPoints;
        GameServicesServer.State.AccountOf(seller).Slots[0].RobotData = TwoLaserCubes();
        GarageLogIn.LogIn(seller);
        title = Upload();
        GarageLogIn.Start();
        GarageLogIn.LogIn(buyer);
        RobotShopCommunityListView list = Search(title);
        RobotShopTransactionView purchase = SceneView<RobotShopTransactionView>();
        Press(list, ButtonType.BuyRP);
        Assert.True(Frames.RunUntil(() => purchase.buyRPConfirmationDialog.activeSelf || purchase.notEnoughRPDialog.activeSelf, 20), "no purchase dialog\n" + Errors());
        Assert.Equal("500", purchase.priceLabel.text);
        return purchase;
    }

    [Fact]
    public void ABoughtRobotIsPaidForAndItsOwnerCollectsTheEarnings()
    {
        string seller, title;
        PlayerAccount account;
        RobotShopTransactionView purchase = OfferToBuy(600, out seller, out account, out title);
        Assert.True(purchase.buyRPConfirmationDialog.activeSelf);
        Press(purchase, ButtonType.Confirm);
        Assert.True(Frames.RunUntil(() => account.Slots.Count == 2, 20), "the robot was never bought\n" + Errors());
        Assert.Equal(100u, account.SoftCurrency);
        Assert.Equal(title, account.Slots[1].Name);
        GarageController garage = GarageRoot.Get<GarageController>();
        Assert.True(Frames.RunUntil(() => garage.GetSlotCount() == 2, 20), "the garage never showed the robot\n" + Errors());

        // the seller, in the shop, collects what the sale earned: 500 robot points for one robot
        GarageLogIn.Start();
        GarageLogIn.LogIn(seller);
        RobotShopCommunityListView list = Shop();
        // the pop-up's labels: robots sold for robot points, robot points, robots sold for galaxy cash, galaxy cash
        Press(list, ButtonType.ClaimCommunityShopEarnings);
        Assert.True(Frames.RunUntil(() => list.collectedEarningsLabels[1].text != "", 20), "no earnings collected\n" + Errors());
        Assert.True(list.collectedEarningsPopup.activeSelf);
        Assert.Equal(new[] { "1", "500", "0", "0" }, Array.ConvertAll(list.collectedEarningsLabels, l => l.text));
        // on top of the new account's 1000
        Assert.Equal(1500u, GameServicesServer.State.AccountOf(seller).SoftCurrency);
    }

    [Fact]
    public void ARobotCostingMoreThanTheWalletHoldsIsNotBought()
    {
        string seller, title;
        PlayerAccount account;
        RobotShopTransactionView purchase = OfferToBuy(499, out seller, out account, out title);
        Assert.True(purchase.notEnoughRPDialog.activeSelf);
        Assert.False(purchase.buyRPConfirmationDialog.activeSelf);
        Assert.Single(account.Slots);
        Assert.Equal(499u, account.SoftCurrency);
    }

    [Fact]
    public void SellingTheRobotOfTheSlotPaysItsCubesAtTheSellScale()
    {
        // cubes sell at half their robot-point price, paid on top of the new account's 1000
        string user = "sells-" + Guid.NewGuid().ToString("N");
        PlayerAccount account = GameServicesServer.State.AccountOf(user);
        account.Slots[0].RobotData = TwoLaserCubes();
        GameServicesServer.State.Table(5)["-700086172"]["-700086185"] = 0.5f;
        GarageLogIn.LogIn(user);
        GarageRoot.WaitUntilOpen();

        SellRobotDialog dialog = SceneView<SellRobotDialog>();
        Press(SceneView<SellRobotListener>(), ButtonType.Confirm);
        Assert.True(dialog.gameObject.activeSelf);
        Press(dialog, ButtonType.Confirm);
        Assert.True(Frames.RunUntil(() => !dialog.gameObject.activeSelf, 20), "the robot was never sold\n" + Errors());
        Assert.Equal(1250u, account.SoftCurrency);
        Assert.Empty(account.Slots[0].RobotData);
    }
}
}
