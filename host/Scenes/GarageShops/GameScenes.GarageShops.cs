using Mothership;
using UnityEngine;

public static partial class GameScenes
{
    // The garage scene's shop, battle-mode and settings screens: the depot with its cart, the premium screen, the robot
    // shop's dialogs, the tech tree, the planet dialogue with its practice button, the audio volume setter, the
    // league screen's badges, the level-up widget, the enter-code screen, the first-victory bonus panel and the wallet's
    // views.
    // A screen that hides itself at its start or on injection is left shown; the others start hidden.
    static partial void BuildGarageShops(GameObject root)
    {
        GarageShops.Build(root);
    }

    static class GarageShops
    {
        const int PremiumPacks = 16;

        public static void Build(GameObject root)
        {
            BuildDepot(root);
            BuildPremium(root);
            BuildRobotShop(root);
            BuildTechTree(root);
            BuildPlanetDialogue(root);
            // the test-mode button, which opens the test mode screen
            EngineHost.AddSceneObject(root, typeof(Mothership.TestModeButton));
            EngineHost.AddSceneObject(root, typeof(AudioVolumeSetter));
            BuildLeagueScreen(root);
            BuildLevelUp(root);
            BuildEnterCode(root);
            Hidden(root, typeof(FirstVictoryBonusView));
            // the wallet's views: the counted robot points and galaxy cash, and the balance's two labels
            EngineHost.AddSceneObject(root, typeof(WalletWidget));
            EngineHost.AddSceneObject(root, typeof(UIBalanceUpdater));
        }

        // the depot panel (it hides itself at its start; its key opens it) and its layout, whose cube-button
        // template holds the robot-point add button that sends to the cart, with a button for each cube
        // category; the cart panel is under the depot, so that the cart's confirm has the depot lay its buttons
        // out again
        static void BuildDepot(GameObject root)
        {
            CubeDepot depot = (CubeDepot)EngineHost.AddSceneObject(root, typeof(CubeDepot));
            CubeDepotLayout layout = (CubeDepotLayout)EngineHost.AddSceneObject(depot.gameObject, typeof(CubeDepotLayout));
            layout.cubeWidgetSize = new Vector2(100f, 100f);
            layout.spacing = 10f;
            DepotCartLayout cart = BuildDepotCart(depot.gameObject);
            DepotCubeButton button = CubeButtonTemplate(layout);
            UIAddToCartButton add = button.rpButton.AddComponent<UIAddToCartButton>();
            add.listenerParent = cart.transform;
            add.currencyType = CurrencyType.SC;
            foreach (CubeCategory category in new[] { CubeCategory.Chassis, CubeCategory.Driving, CubeCategory.Special, CubeCategory.Hardware, CubeCategory.Cosmetic })
            {
                UICubeCategoryButton categoryButton = (UICubeCategoryButton)EngineHost.AddSceneObject(layout.toggleButtonGroup.gameObject, typeof(UICubeCategoryButton));
                categoryButton.name = category.ToString();
                categoryButton.cubeCategory = category;
                categoryButton.listenerParent = layout.transform;
                categoryButton.gameObject.AddComponent<UIToggleButtonBroadcaster>().listenerParent = layout.toggleButtonGroup.transform;
            }
        }

        // the depot layout's cube-button template, whole (a blank would take on any component asked of it, such
        // as the cart row's that the add button looks for on it): its labels, sprite, buttons and new-cube marker
        static DepotCubeButton CubeButtonTemplate(CubeDepotLayout layout)
        {
            Object.Destroy(layout.cubeWidget);
            layout.cubeWidget = Child(layout.gameObject, "cubeWidget");
            DepotCubeButton button = layout.cubeWidget.AddComponent<DepotCubeButton>();
            button.nameLabel = Child(button.gameObject, "name").AddComponent<UILabel>();
            button.softCurrencyLabel = Child(button.gameObject, "softCurrency").AddComponent<UILabel>();
            button.hardCurrencyLabel = Child(button.gameObject, "hardCurrency").AddComponent<UILabel>();
            button.numberOwnesLabel = Child(button.gameObject, "owned").AddComponent<UILabel>();
            button.cubeSprite = Child(button.gameObject, "sprite").AddComponent<UISprite>();
            button.rpButton = Child(button.gameObject, "RP");
            button.sellButton = Child(button.gameObject, "Sell");
            button.gcButton = Child(button.gameObject, "GC");
            button.newCubeSpriteGobj = Child(button.gameObject, "New");
            return button;
        }

        // the cart panel: its layout and its listener on one object, its row template holding an add button, its
        // confirm button, which has the cart's layout lay the cart out again after a purchase, and the not-enough
        // dialog's close button
        static DepotCartLayout BuildDepotCart(GameObject depot)
        {
            DepotCartLayout cart = (DepotCartLayout)EngineHost.AddSceneObject(depot, typeof(DepotCartLayout));
            cart.gameObject.AddComponent<DepotCartListener>();
            EngineHost.AddSceneObject(cart.cartWidget, typeof(UIAddToCartButton));
            UIProcessCartButton confirm = (UIProcessCartButton)EngineHost.AddSceneObject(cart.gameObject, typeof(UIProcessCartButton));
            confirm.cartLayoutListener = cart.transform;
            DialogButton(cart.notEnoughGCDialog.gameObject, "Close", cart.HideNotEnoughGCDialog);
            return cart;
        }

        // the premium screen with its six packs' price and time labels, their boxes (one at most ticked) and the purchase
        // button; the confirm dialog's confirm and cancel buttons and the not-enough dialog's cancel button
        static void BuildPremium(GameObject root)
        {
            BuyPremiumView premium = (BuyPremiumView)EngineHost.AddSceneObject(root, typeof(BuyPremiumView));
            premium.priceLabels = Widgets<UILabel>(premium.gameObject, 6);
            premium.timeLabels = Widgets<UILabel>(premium.gameObject, 6);
            premium.checkboxGroup.checkboxes = Widgets<UIToggle>(premium.checkboxGroup.gameObject, 6);
            foreach (UIToggle box in premium.checkboxGroup.checkboxes) box.group = PremiumPacks;
            Button(Child(premium.gameObject, "Purchase"), premium, ButtonType.Purchase);
            Button(Child(premium.confirmDialog.gameObject, "Confirm"), premium, ButtonType.Confirm);
            Button(Child(premium.confirmDialog.gameObject, "Cancel"), premium, ButtonType.Cancel);
            Button(Child(premium.notEnoughMoneyDialog.gameObject, "Cancel"), premium, ButtonType.Cancel);
        }

        // the robot shop: the list's robot-point buy and earnings buttons and the earnings pop-up's labels (robots
        // sold for robot points, robot points, robots sold for galaxy cash, galaxy cash); the purchase dialogs
        // with the confirmation's confirm button and the not-enough dialog's close button; the sell button and the
        // sell dialog with its confirm button; the upload's submission dialog with its confirm button
        static void BuildRobotShop(GameObject root)
        {
            RobotShopCommunityListView list = root.GetComponentInChildren<RobotShopCommunityListView>(true);
            Button(Child(list.gameObject, "BuyRP"), list, ButtonType.BuyRP);
            Button(list.earningButton.gameObject, list, ButtonType.ClaimCommunityShopEarnings);
            list.collectedEarningsLabels = Widgets<UILabel>(list.collectedEarningsPopup, 4);
            RobotShopTransactionView purchase = (RobotShopTransactionView)EngineHost.AddSceneObject(root, typeof(RobotShopTransactionView));
            Button(Child(purchase.buyRPConfirmationDialog, "Confirm"), purchase, ButtonType.Confirm);
            Button(Child(purchase.notEnoughRPDialog, "Close"), purchase, ButtonType.Close);
            SellRobotListener sell = (SellRobotListener)EngineHost.AddSceneObject(root, typeof(SellRobotListener));
            Button(sell.startSellRobotButton.gameObject, sell, ButtonType.Confirm);
            SellRobotDialog dialog = (SellRobotDialog)Hidden(root, typeof(SellRobotDialog));
            Button(Child(dialog.gameObject, "Confirm"), dialog, ButtonType.Confirm);
            RobotSubmissionView submission = (RobotSubmissionView)EngineHost.AddSceneObject(root, typeof(RobotSubmissionView));
            Button(Child(submission.gameObject, "Confirm"), submission, ButtonType.Confirm);
        }

        // the tech tree screen and, under it, its layout whose hex template is a cube button; the button's state
        // visuals are templates kept inactive, so that a copy is shown once it knows its button; the garage's
        // tech tree button shows the screen
        static void BuildTechTree(GameObject root)
        {
            TechTree tree = (TechTree)EngineHost.AddSceneObject(root, typeof(TechTree));
            DialogButton(root, "TechTreeButton", tree.Show);
            TechTreeLayout layout = (TechTreeLayout)EngineHost.AddSceneObject(tree.gameObject, typeof(TechTreeLayout));
            TechTreeCubeButton button = layout.cubeWidget.AddComponent<TechTreeCubeButton>();
            foreach (GameObject state in new[] { button.unlockableState, button.lockedState, button.nonPremiumState, button.purchasedState, button.playerLevelLockedState })
            {
                state.SetActive(false);
            }
        }

        // the battle-mode picker, its mode buttons and the practice button
        static void BuildPlanetDialogue(GameObject root)
        {
            EnterPlanetDialogue dialogue = (EnterPlanetDialogue)EngineHost.AddSceneObject(root, typeof(EnterPlanetDialogue));
            EngineHost.AddSceneObject(dialogue.gameObject, typeof(EnterPlanetSinglePlayerButton));
        }

        // the league screen's five league badges and five stars, and the garage's league button, which shows it
        static void BuildLeagueScreen(GameObject root)
        {
            LeagueScreen screen = root.GetComponentInChildren<LeagueScreen>(true);
            screen.leagues = Children(screen.panelLeague, 5);
            screen.stars = Children(screen.panelStars, 5);
            DialogButton(root, "LeagueButton", screen.Show);
        }

        static void BuildLevelUp(GameObject root)
        {
            LevelUpMothershipWidget widget = (LevelUpMothershipWidget)Hidden(root, typeof(LevelUpMothershipWidget));
            widget.openingAnimationName = "open";
            widget.closingAnimationName = "close";
        }

        // the enter-code screen, its code field and confirm button, and the garage's enter-code button, which shows it
        static void BuildEnterCode(GameObject root)
        {
            EnterCodeScreen screen = (EnterCodeScreen)EngineHost.AddSceneObject(root, typeof(EnterCodeScreen));
            Button(Child(screen.gameObject, "Confirm"), screen, ButtonType.Confirm);
            DialogButton(root, "EnterCodeButton", screen.Show);
        }

        // a button on the object that sends its type to the listener's object
        static void Button(GameObject button, Component listener, ButtonType type)
        {
            UIGenericButtonBroadcaster broadcaster = button.AddComponent<UIGenericButtonBroadcaster>();
            broadcaster.listener = listener.transform;
            broadcaster.buttonType = type;
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.parent = parent.transform;
            return child;
        }

        static Component Hidden(GameObject root, System.Type view)
        {
            Component component = EngineHost.AddSceneObject(root, view);
            component.gameObject.SetActive(false);
            return component;
        }

        static T[] Widgets<T>(GameObject parent, int count) where T : Component
        {
            T[] widgets = new T[count];
            for (int i = 0; i < count; i++) widgets[i] = (T)EngineHost.AddSceneObject(parent, typeof(T));
            return widgets;
        }

        static GameObject[] Children(GameObject parent, int count)
        {
            GameObject[] children = new GameObject[count];
            for (int i = 0; i < count; i++) children[i] = Child(parent, parent.name + i);
            return children;
        }
    }
}
