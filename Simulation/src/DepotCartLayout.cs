/*
 * Builds the depot cart panel from the injected cart inventory and depot price data by cloning two
 * template widgets: one row per cube type and currency, plus total rows. Start reads the row
 * template's position, hides both templates and the dialog, and then calls UpdateCartLayout.
 * UpdateCartLayout clears the old buttons and hands LayoutCartWidgets to the depot, which runs it
 * once the catalog has loaded. CreateButton fills a row's name, sprite, count and price.
 * CreateTotalWidget fills a total and sets the cart's PrimaryColor and SecondaryColor. A currency
 * listener on the cart opens the not-enough-funds dialog, and it is registered only between
 * injection and framework teardown.
 */
using Svelto.IoC;
using UnityEngine;
using System;
using Svelto.Factories;
using Svelto.Context;

public sealed partial class DepotCartLayout : MonoBehaviour, IDependencyAware, IWaitForFrameworkDestruction
{
    /// <summary>
    /// Sprite names for the currency icon: SC and SellSC rows share the first one, and HC rows use
    /// the second.
    /// </summary>
    const string SC_SPRITE_NAME = "Icon_RP_22x22";
    const string HC_SPRITE_NAME = "Icon_GC_22x22";
    const float MIN_SCREEN_HEIGHT = 600.0f;
    public Mothership.NotEnoughMoneyDialog notEnoughGCDialog;
    public GameObject cartWidget;               // prefab to use for widget
    public GameObject totalsWidget;
    public UIButton buyButton;
    public Transform panel;
    public float height;                        // button height
    public float spacing;                       // space between buttons
    public float totalTopBorder;                // top spacing
    /// <summary>
    /// Local position of the row template, read in Start before the template is hidden; it is the
    /// starting point for placing cloned rows.
    /// </summary>
    Vector3 _firstWidgetPos;
    UISliderPanelMover _panelMover;
    /// <summary>
    /// Cart contents and sell entries; their prices and totals feed both kinds of widget.
    /// </summary>
    [Inject] internal CubeCartInventory depotCart { private get; set; }
    [Inject] internal ICubeCatalog cubeCatalog { private get; set; }
    [Inject] internal IGameObjectFactory gameObjectFactory { private get; set; }
    [Inject] internal ICubeDepotData cubeDepot { private get; set; }

    public void ShowNotEnoughGCDialog(CurrencyType type, uint amountNeeded)
    {
        notEnoughGCDialog.Show(type, amountNeeded);
    }

    public void HideNotEnoughGCDialog()
    {
        notEnoughGCDialog.Hide();
    }

    void Start( )
    {
        // This must run before any clone is made, because each clone copies the template's
        // transform.
        _firstWidgetPos = cartWidget.transform.localPosition;

        notEnoughGCDialog.Hide();

        // hide widgets
        cartWidget.SetActive(false);
        // The templates stay inactive so that only the clones appear; each clone is switched on
        // after it is built.
        totalsWidget.SetActive(false);

        _panelMover = panel.GetComponent<UISliderPanelMover>();

        UpdateCartLayout( );
    }

    public void OnDependenciesInjected()
    {
        // depotCart is only usable once injection has finished, so the failure listener is added
        // here and not in Start.
        depotCart.AddCurrencyListener(OnPurchaseCubeFailed);
    }

    public void OnFrameworkDestroyed()
    {
        // Removing the listener keeps the cart from calling this layout after framework teardown.
        depotCart.RemoveCurrencyListener(OnPurchaseCubeFailed);
    }

    /// <summary>
    /// The cart calls this when funds fall short, and the currency and missing amount go straight
    /// to the dialog.
    /// </summary>
    public void OnPurchaseCubeFailed(CurrencyType currencyType, uint amountNeeded)
    {
        ShowNotEnoughGCDialog(currencyType, amountNeeded);
    }

    public void UpdateCartLayout( )
    {
        ClearCartButtons( );
        // Old buttons are cleared first so that rows from earlier layouts do not stack up;
        // building the new rows is left to the depot's catalog-loaded callback.
        cubeDepot.RunWhenCatalogLoaded = LayoutCartWidgets;
    }

    // adds a cart button at a specified location
    void CreateButton(Vector3 position, CubeTypeID type, CurrencyType currencyType)
    {
        // The catalog entry supplies the name string key and the sprite for this cube type.
        CubeTypeData data = cubeCatalog.CubeTypeDataOf(type);
        var cartWidgetObj = gameObjectFactory.Build(cartWidget);
        // After reparenting, the scale and local position are reset so the clone sits at the
        // requested spot in panel space.
        cartWidgetObj.transform.parent = panel.transform;
        cartWidgetObj.transform.localScale = Vector3.one;
        cartWidgetObj.transform.localPosition = position;
        cartWidgetObj.name = data.nameStrKey;

        // The clone inherits the template's inactive state, so it has to be enabled explicitly.
        cartWidgetObj.SetActive(true);

        ///< Update the settings for this widget
        UIAddToCartButton addToCardButton = cartWidgetObj.GetComponentInChildren< UIAddToCartButton >( );
        // The child add button is tagged with the same currency as its row.
        addToCardButton.currencyType = currencyType;

        CartCubeWidget widget = cartWidgetObj.GetComponent<CartCubeWidget>();
        // Without a CartCubeWidget only the button's currency is set, and the labels keep the
        // template's values.
        if (widget != null)
        {
            widget.type = type;
            widget.currencyType = currencyType;
            widget.cubeName.text = StringTableBase<StringTable>.Instance.GetString(data.nameStrKey);
            widget.cubeSprite.spriteName = data.spriteName;

            // These stay 0 when the type is in neither the cart nor the sell list, so such a row
            // shows 0 cubes for 0.
            UInt32 costPerCube = 0;
            UInt32 cubes = 0;
            UInt32 currency = 0;

            // A sell row takes its count and unit price from the sell entry, and both labels use
            // the sell colour.
            if (currencyType == CurrencyType.SellSC)
            {
                if (depotCart.IsInSell(type))
                {
                    cubes = depotCart.GetSellEntry(type).low;
                    costPerCube = depotCart.GetSellPrice(type);
                    widget.cubeTotal.color = widget.sellTextColor;
                    widget.currencyTotal.color = widget.sellTextColor;
                }
            }
            else if (depotCart.IsInCart(type))
            {
                // SC and HC read different counts from the same cart entry (cubes and
                // hardCurrencyCubes), so one cube type can have a row for each currency.
                if (currencyType == CurrencyType.SC)
                {
                    cubes = depotCart.GetCartEntry(type).low;
                    costPerCube = cubeDepot.GetDepotData(type).softCurrency;
                    widget.currencyTotal.color = widget.scTextColor;
                }
                else if (currencyType == CurrencyType.HC)
                {
                    cubes = depotCart.GetCartEntry(type).high;
                    costPerCube = cubeDepot.GetDepotData(type).hardCurrency;
                    widget.currencyTotal.color = widget.hcTextColor;
                }
            }
            // Example: 3 cubes at 250 each gives 750. UInt32 multiplication wraps on overflow in
            // the default unchecked context.
            currency = costPerCube * cubes;

            widget.cubeTotal.text = cubes.ToString();
            widget.currencyTotal.text = currency.ToString();

            if (currencyType == CurrencyType.SellSC)
            {
                // Sell rows read as "x3" and "+750", marking the currency as gained rather than
                // spent.
                widget.cubeTotal.text = "x" + widget.cubeTotal.text;
                widget.currencyTotal.text = "+" + widget.currencyTotal.text;
            }

            if (currencyType == CurrencyType.SC || currencyType == CurrencyType.SellSC)
            {
                widget.currencySprite.spriteName = SC_SPRITE_NAME;
            }
            else if (currencyType == CurrencyType.HC)
            {
                widget.currencySprite.spriteName = HC_SPRITE_NAME;
            }
        }
    }

    void CreateTotalWidget(Vector3 position, CurrencyType type, bool updateUI)
    {
        var totalWidgetObj = gameObjectFactory.Build(totalsWidget);
        totalWidgetObj.transform.parent = panel.transform;
        totalWidgetObj.transform.localScale = Vector3.one;
        totalWidgetObj.transform.localPosition = position;
        
        // Any other currency type leaves the clone with the template's name.
        if (type == CurrencyType.SC)
        {
            totalWidgetObj.name = "TotalWidget_SC";
        }
        else if (type == CurrencyType.HC)
        {
            totalWidgetObj.name = "TotalWidget_HC";
        }
        else if (type == CurrencyType.SellSC)
        {
            totalWidgetObj.name = "TotalWidget_SELL_SC";
        }

        totalWidgetObj.SetActive(true);

        CartTotalWidget widget = totalWidgetObj.GetComponent< CartTotalWidget >( );
        if (widget != null)
        {
            UInt32 totalValue = 0;
            if (type == CurrencyType.SC)
            {
                // Both operands are unsigned, so this net amount is only meaningful when the cart
                // cost is at least the sell value; for example, a cost of 1000 and a sell value of
                // 400 shows 600. The SellSC branch computes the reverse difference.
                totalValue = depotCart.GetCartValue().softCurrency - depotCart.GetSellValue();
                widget.totalLabel.color = widget.scTextColor;
                widget.titleLabel.color = widget.scTextColor;

                // Only the SC and SellSC totals set PrimaryColor; an HC total leaves it unchanged.
                depotCart.PrimaryColor = widget.scTextColor;
            }
            else if (type == CurrencyType.HC)
            {
                totalValue = depotCart.GetCartValue().hardCurrency;
                widget.totalLabel.color = widget.hcTextColor;
                widget.titleLabel.color = widget.hcTextColor;
            }
            else if (type == CurrencyType.SellSC)
            {
                totalValue = depotCart.GetSellValue() - depotCart.GetCartValue().softCurrency;
                widget.totalLabel.color = widget.sellTextColor;
                widget.titleLabel.color = widget.sellTextColor;

                depotCart.PrimaryColor = widget.sellTextColor;
            }

            widget.totalLabel.text = totalValue.ToString();

            if (type == CurrencyType.SellSC)
            {
                widget.totalLabel.text = "+" + widget.totalLabel.text;
            }

            if (type == CurrencyType.SC || type == CurrencyType.SellSC)
            {
                widget.currencySprite.spriteName = SC_SPRITE_NAME;

                // updateUI selects SecondaryColor for both SC and SellSC totals: true gives the SC
                // colour and false gives the sell colour.
                if (updateUI)
                {
                    depotCart.SecondaryColor = widget.scTextColor;
                }
                else
                {
                    depotCart.SecondaryColor = widget.sellTextColor;
                }
            }
            else if (type == CurrencyType.HC)
            {
                widget.currencySprite.spriteName = HC_SPRITE_NAME;
            }
        }
    }
}
