using System;
using Mothership;
using UnityEngine;
using Xunit;

// The robot shop: in the garage a player opens the shop and leaves it, then uploads the slot's robot with the
// upload button and the submission dialog, and finds it in the shop by the title typed into its search. Another
// player, with a new account's robot points, finds two such robots: buys the one it can pay for with the list's
// robot-point button and the purchase dialog's confirm (the price goes from the wallet and the robot into a new
// garage slot), and is refused the other, whose not-enough dialog its close button closes; the first robot's owner
// then collects the earnings in the shop. Selling the slot's robot takes its cubes from the account and pays them
// into the wallet, which the garage shows.
namespace Tests.Garage
{
public class RobotShopTests : IDisposable
{
    const int RobotShopKey = -700118281, GarageKey = -700118362;

    public RobotShopTests()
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
    /// From the garage to the shop, the text typed into its search field (none: the player clicks into the field, which
    /// holds the text typed before) and the Return key, until the shop lists the robot of the title first.
    /// </summary>
    static RobotShopCommunityListView Search(string text, string title)
    {
        RobotShopCommunityListView list = Shop();
        if (text != null) UIStandIn.Type(list.searchInput, text);
        else UIStandIn.Select(list.searchInput.gameObject);
        EngineHost.SetKey(KeyCode.Return, true);
        EngineHost.RunFrames(1);
        EngineHost.SetKey(KeyCode.Return, false);
        Func<bool> listed = () =>
        {
            RobotShopCommunityItemView[] entries = list.itemTemplate.transform.parent.GetComponentsInChildren<RobotShopCommunityItemView>();
            RobotShopCommunityItemView first = Array.Find(entries, entry => entry != list.itemTemplate);
            return first != null && first.crfItemData != null && first.crfItemData.GetItemData().GetName() == title;
        };
        Assert.True(Frames.RunUntil(listed, 20), "the robot is not listed first\n" + Errors());
        return list;
    }

    /// <summary>
    /// A new player whose slot holds the robot logs in, opens the shop and goes back to the garage, then puts the
    /// slot's robot in the shop under a new title: the upload button, the title typed into the submission dialog and
    /// its confirm; once the shop lists it.
    /// </summary>
    static string Upload(byte[] robot, string title, out string seller)
    {
        seller = "seller-" + Guid.NewGuid().ToString("N");
        GameServicesServer.State.AccountOf(seller).Slots[0].RobotData = robot;
        GarageLogIn.Start();
        GarageLogIn.LogIn(seller);
        Shop();
        GarageRoot.Press(GarageKey);
        RobotSubmissionView submission = SceneView<RobotSubmissionView>();
        TriggerUploadView upload = SceneView<TriggerUploadView>();
        UIStandIn.Click(upload.gameObject);
        Assert.True(Frames.RunUntil(() => submission.gameObject.activeSelf, 20), "no submission dialog\n" + Errors() + upload.errorLabel.text);
        UIStandIn.Type(submission.nameInput, title);
        Press(submission, ButtonType.Confirm);
        Search(title, title);
        return title;
    }

    /// <summary>
    /// A robot of laser cubes (id 3), which the depot sells at 250 robot points each.
    /// </summary>
    static byte[] LaserCubes(int count)
    {
        System.IO.MemoryStream robot = new System.IO.MemoryStream();
        using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(robot))
        {
            writer.Write(count);
            for (byte i = 0; i < count; i++)
            {
                writer.Write(3u); writer.Write(new byte[] { i, 0, 0, 0 });
            }
        }
        return robot.ToArray();
    }

    /// <summary>
    /// In the shop, the search (see Search) until the robot is listed first, and the list's robot-point button: the
    /// purchase dialogs.
    /// </summary>
    static RobotShopTransactionView OfferToBuy(string text, string title, string price)
    {
        RobotShopCommunityListView list = Search(text, title);
        RobotShopTransactionView purchase = SceneView<RobotShopTransactionView>();
        Assert.False(purchase.buyRPConfirmationDialog.activeSelf || purchase.notEnoughRPDialog.activeSelf);
        Press(list, ButtonType.BuyRP);
        Assert.True(Frames.RunUntil(() => purchase.buyRPConfirmationDialog.activeSelf || purchase.notEnoughRPDialog.activeSelf, 20), "no purchase dialog\n" + Errors());
        Assert.Equal(price, purchase.priceLabel.text);
        return purchase;
    }

    [Fact]
    public void RobotsOthersUploadedAreFoundBoughtOrRefusedAndTheOwnerCollectsTheEarnings()
    {
        // two players' robots in the shop, their titles holding one word: two laser cubes (500 robot points) and five (1250)
        string word = Guid.NewGuid().ToString("N"), seller, other;
        string cheap = Upload(LaserCubes(2), "two-" + word, out seller), dear = Upload(LaserCubes(5), "five-" + word, out other);

        // a new player, with a new account's 1000 robot points, searches for the word: buys the robot listed first
        // (the first uploaded); searches again, the bought robot no longer listed, and is refused the other
        string buyer = "buyer-" + Guid.NewGuid().ToString("N");
        GarageLogIn.Start();
        GarageLogIn.LogIn(buyer);
        PlayerAccount account = GameServicesServer.State.AccountOf(buyer);
        RobotShopTransactionView purchase = OfferToBuy(word, cheap, "500");
        Assert.True(purchase.buyRPConfirmationDialog.activeSelf);
        Press(purchase, ButtonType.Confirm);
        Assert.True(Frames.RunUntil(() => account.Slots.Count == 2, 20), "the robot was never bought\n" + Errors());
        Assert.Equal(500u, account.SoftCurrency);
        Assert.Equal(cheap, account.Slots[1].Name);
        GarageController garage = GarageRoot.Get<GarageController>();
        Assert.True(Frames.RunUntil(() => garage.GetSlotCount() == 2, 20), "the garage never showed the robot\n" + Errors());
        purchase = OfferToBuy(null, dear, "1,250");
        Assert.True(purchase.notEnoughRPDialog.activeSelf);
        Assert.False(purchase.buyRPConfirmationDialog.activeSelf);
        Press(purchase, ButtonType.Close);
        Assert.False(purchase.notEnoughRPDialog.activeSelf);
        Assert.Equal(2, account.Slots.Count);
        Assert.Equal(500u, account.SoftCurrency);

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
    public void SellingTheRobotOfTheSlotPaysItsCubesAtTheSellScale()
    {
        // cubes sell at half their robot-point price, paid to an account with no robot points left, which then buys
        // a laser cube (250) from the depot with them; the account holds the robot's two cubes and one more
        string user = "sells-" + Guid.NewGuid().ToString("N");
        PlayerAccount account = GameServicesServer.State.AccountOf(user);
        account.Slots[0].RobotData = LaserCubes(2);
        account.Cubes[3] = 3;
        account.SoftCurrency = 0;
        GarageLogIn.LogIn(user);
        GarageRoot.WaitUntilOpen();

        SellRobotDialog dialog = SceneView<SellRobotDialog>();
        Press(SceneView<SellRobotListener>(), ButtonType.Confirm);
        Assert.True(dialog.gameObject.activeSelf);
        Press(dialog, ButtonType.Confirm);
        Assert.True(Frames.RunUntil(() => !dialog.gameObject.activeSelf, 20), "the robot was never sold\n" + Errors());
        Assert.Equal(250u, account.SoftCurrency);
        Assert.Empty(account.Slots[0].RobotData);
        Assert.Equal(1u, account.Cubes[3]);
        // the sale reloads the garage, its keys held back meanwhile, and refreshes the wallet the cart reads and the cubes
        // the depot shows owned
        GarageRoot.WaitUntilOpen();
        Assert.True(Frames.RunUntil(() => SceneView<WalletWidget>().rpTotalLabel.text == "250", 20), "the wallet never showed the sale's robot points");

        CubeDepot depot = GarageDepot.Open();
        GarageDepot.ShowCategory(depot, CubeCategory.Hardware);
        Assert.Equal("1", Array.Find(depot.GetComponentsInChildren<DepotCubeButton>(), b => b.type.ID == 3).numberOwnesLabel.text);
        GarageDepot.AddToCart(depot, 2);
        GarageDepot.Confirm(depot);
        Assert.True(Frames.RunUntil(() => { lock (account.Cubes) return account.Cubes.ContainsKey(2); }, 20), "the sale's robot points never bought a cube\n" + Errors());
        Assert.Equal(0u, account.SoftCurrency);
    }
}
}
