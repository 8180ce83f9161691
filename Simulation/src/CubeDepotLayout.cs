/*
 * Lays out the depot's cube buttons for the selected category as a grid inside a scrollable panel.
 * ShowCubeDepot, chain messages and screen-size changes all go through UpdateCubeButtons, which
 * calls ClearCubeButtons and then defers the layout: once the depot catalog has loaded, it
 * subscribes OnUnlockedItemsLoaded to the unlocked-items event. That handler works out the column
 * count and gaps from the screen width and builds one configured button per qualifying cube. One
 * frame later it sizes the slider panel to the resulting rows. UpdateCubeCategory then clicks the
 * toggle whose category matches the current selection.
 */
using System.Collections;
using UnityEngine;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.SignalChain;
using Svelto.Tasks;

public sealed partial class CubeDepotLayout : MonoBehaviour, IWaitForFrameworkDestruction, IChainListener
{
    #region Shared Variables

    private const float MIN_SCREEN_HEIGHT = 600;

    /// <summary>
    /// Template for every depot button; Start hides it and CreateButton builds active copies of it.
    /// </summary>
    public GameObject   cubeWidget;
    public GameObject   panel;
    public UISlider     slider;
    public UIToggleButtonGroup      toggleButtonGroup;
    public Vector2      cubeWidgetSize;
    public float        leftBorder;
    public float        rightBorder;
    /// <summary>
    /// Only used to count how many columns fit; the gap actually used between buttons is recomputed
    /// as offsetX.
    /// </summary>
    public float        spacing;

    #endregion Shared Variables

    #region Private Fields

    /// <summary>
    /// Screen size at the last layout; Update compares against it and lays the grid out again when
    /// it differs.
    /// </summary>
    private Vector2                    _lastResolution;
    private UISliderPanelMover         _panelMover;
    private UIPanel                    _panel;
    /// <summary>
    /// Filled on the first UpdateCubeCategory call and reused after that.
    /// </summary>
    private UICubeCategoryButton[]     _categoryButtons;

    #endregion Private Fields

    #region Injected Fields
    
    [Inject] internal ICubeCatalog cubeCatalog { private get; set; }
    [Inject] internal CubeInventory cubeInventory { private get; set; }
    [Inject] internal ICubeDepotData cubeDepotData { private get; set; }
    [Inject] internal IGameObjectFactory gameObjectFactory { private get; set; }
    [Inject] internal IUnlockedItemsData unlockedItemsData { private get; set; }
    [Inject] internal CategorySelection currentCategory { private get; set; }
    [Inject] internal IPlayerLevel playerLevel { private get; set; }
    [Inject] internal ICubeTypeCatalog techTreeData { private get; set; }

    #endregion Injected Fields

    #region Public callbacks

    #region IWaitForFrameworkDestruction callbacks

    /// <summary>
    /// Detaches the handler in case a deferred layout is still waiting on the unlocked-items event.
    /// </summary>
    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        unlockedItemsData.onUnlockedItemsLoaded -= OnUnlockedItemsLoaded;
    }

    #endregion IWaitForFrameworkDestruction callbacks

    #region IChainListener callbacks

    /// <summary>
    /// A boxed CubeCategory switches the selected category, and Convert.ToInt32 unboxes it through
    /// its integer value; an update request arrives as the UpdateMe Type object itself, not an
    /// instance, so it is compared with typeof.
    /// </summary>
    public void Listen(object msg)
    {
        if (msg is CubeCategory)
        {
            currentCategory.category = (CubeCategory)System.Convert.ToInt32(msg);
            UpdateCubeButtons();
        }
        else if ((msg as System.Type) == typeof(CubeDepotMessage.UpdateMe))
        {
            UpdateCubeButtons();
        }
    }

    #endregion IChainListener callbacks

    #endregion Public callbacks

    #region MonoBehaviour Callbacks

    void Start()
    {
        // Hiding the template keeps it out of the grid; only its copies are shown.
        cubeWidget.SetActive(false);
        _panelMover = panel.GetComponent<UISliderPanelMover>();
        _panel = panel.GetComponent<UIPanel>();
    }

    #endregion MonoBehaviour Callbacks

    #region Cube Depot Functions

    public void ShowCubeDepot()
    {
        UpdateCubeButtons();
        UpdateCubeCategory();
    }

    /// <summary>
    /// Nothing is laid out here; the grid is built in OnUnlockedItemsLoaded, after both the catalog
    /// and the unlocked-items data have loaded.
    /// </summary>
    private void UpdateCubeButtons()
    {
        ClearCubeButtons();

        // The depot queues every callback set before its catalog loads; removing before adding keeps
        // one handler subscribed.
        cubeDepotData.RunWhenCatalogLoaded = () =>
        {
            unlockedItemsData.onUnlockedItemsLoaded -= OnUnlockedItemsLoaded;
            unlockedItemsData.onUnlockedItemsLoaded += OnUnlockedItemsLoaded;
        };
    }

    private void OnUnlockedItemsLoaded()
    {
        // Unsubscribes so a later reload of the unlocked items does not lay the grid out again.
        unlockedItemsData.onUnlockedItemsLoaded -= OnUnlockedItemsLoaded;
        // Layouts queued before the catalog loaded all run when it does; clearing first leaves only
        // the last one's buttons.
        ClearCubeButtons();

        float offsetX;

        int buttonsInWidth = GetButtonsInWidth();
        // xModifier starts at -1 so the first increment puts the first button in column 0;
        // yModifier drops by one on each wrap, so rows run downward in negative y.
        int xModifier = -1;
        int yModifier = 0;

        // The width left after the borders and all widgets is split into buttonsInWidth + 1 equal
        // gaps; e.g. width 1000, borders 50 each, widget 200, spacing 20 gives 4 columns and (900
        // - 800) / 5 = 20.
        offsetX = Screen.width - leftBorder - rightBorder - (buttonsInWidth * cubeWidgetSize.x);
        offsetX /= (buttonsInWidth + 1);

        // Since the leftover width equals (n + 1) gaps, this always works out to half a gap: (900
        // - 4 * 220) / 2 = 10, giving columns at x = 10, 230, 450 and 670.
        float borderX = Screen.width - leftBorder - rightBorder - ((buttonsInWidth) * (cubeWidgetSize.x + offsetX));
        borderX /= 2;

        foreach (CubeTypeID type in cubeCatalog.cubeKeys)
        {
            // A cube is shown only if it is active, in the depot, in the current category and
            // unlocked.
            if (cubeCatalog.CubeTypeDataOf(type).active && cubeDepotData.IsCubeInDepot(type, false) && cubeCatalog.CubeTypeDataOf(type).cubeData.category == currentCategory.category && unlockedItemsData.IsCubeUnlocked(type))
            {
                xModifier++;
                // When not even one column fits, buttonsInWidth is 0, so every button wraps and
                // gets its own row in column 0.
                if (xModifier == buttonsInWidth)
                {
                    xModifier = 0;
                    yModifier--;
                }

                // The vertical gap between rows reuses offsetX, so rows are spaced like columns.
                Vector2 offset = new Vector2(xModifier * (cubeWidgetSize.x + offsetX) + borderX, yModifier * (cubeWidgetSize.y + offsetX));

                CreateButton(offset, type);
            }
        }

        // yModifier is minus the index of the last row here, so it is 0 for an empty grid or a
        // single row.
        TaskRunner.Instance.Run(UpdateSlider(yModifier, offsetX), true);

        _lastResolution.x = Screen.width;
        _lastResolution.y = Screen.height;
    }

    /// <summary>
    /// Sizes the scroll area from the row count; e.g. 3 rows (yModifier -2), widget height 200 and
    /// gap 20 give 440.
    /// </summary>
    private IEnumerator UpdateSlider(int yModifier, float offsetX)
    {
        //Wait until next frame to make sure the panel is set up, ready for sizing.
        yield return null;

        float ySize = Mathf.Abs(yModifier) * (cubeWidgetSize.y + offsetX);

        // finalClipRegion.w is the visible height; if the rows exceed it, the size becomes one
        // widget height more than the overflow, e.g. 440 + 200 - 300 = 340 for a 300-high view.
        if (ySize > _panel.finalClipRegion.w)
        {
            ySize += cubeWidgetSize.y - _panel.finalClipRegion.w;
        }

        _panelMover.panelSize.y = ySize;

        slider.ForceUpdate();
    }

    private int GetButtonsInWidth()
    {
        float widthSizeAvailable = Screen.width - leftBorder - rightBorder;
        // Floors the number of widget-plus-spacing slots: 900 / 220 gives 4.
        int buttonsInWidth = (int)Mathf.Floor(widthSizeAvailable / (cubeWidgetSize.x + spacing));

        return buttonsInWidth;
    }
    
    private void CreateButton(Vector2 offset, CubeTypeID cubeType)
    {
        CubeTypeData cubeData = cubeCatalog.CubeTypeDataOf(cubeType);
        Vector3 pos = new Vector3(offset.x, offset.y, 0);
        var go = gameObjectFactory.Build(cubeWidget);
        go.transform.parent = panel.transform;
        // Resets the scale after reparenting so the copy keeps unit scale under the panel.
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = pos;
        go.name = StringTableBase<StringTable>.Instance.GetString(cubeData.nameStrKey);
        go.SetActive(true);

        DepotCubeButton depotCube = go.GetComponent<DepotCubeButton>();
        if (depotCube != null)
        {
            depotCube.type = cubeType;
            depotCube.nameLabel.text = StringTableBase<StringTable>.Instance.GetString(cubeData.nameStrKey);

            // Stays 0 when the inventory does not hold this cube.
            uint numberOwns = 0;
            if (cubeInventory.HasCube(cubeType))
            {
                numberOwns = cubeInventory.GetCount(cubeType);
            }
            depotCube.numberOwnesLabel.text = numberOwns.ToString();

            Balance depotCubePrice = cubeDepotData.GetDepotData(cubeType);

            // Prices stay 0 for a cube that is not in the depot.
            uint softCurrencyValue = 0;
            if (cubeDepotData.IsCubeInDepot(cubeType, false))
            {
                softCurrencyValue = depotCubePrice.softCurrency;
            }
            depotCube.softCurrencyLabel.text = softCurrencyValue.ToString();

            uint hardCurrencyValue = 0;
            if (cubeDepotData.IsCubeInDepot(cubeType, false))
            {
                hardCurrencyValue = depotCubePrice.hardCurrency;
            }
            depotCube.hardCurrencyLabel.text = hardCurrencyValue.ToString();

            if (cubeDepotData.IsCubeInDepot(cubeType, false))
            {
                // Cosmetic cubes and cubes with no soft-currency price hide both the rp and sell
                // buttons.
                if (cubeCatalog.CubeTypeDataOf(cubeType).cubeData.category == CubeCategory.Cosmetic || IsCubeHCOnly(softCurrencyValue))
                {
                    depotCube.rpButton.SetActive(false);
                    depotCube.sellButton.SetActive(false);
                }

                // A non-cosmetic cube the player does not own cannot be sold and is marked as new.
                if (!cubeInventory.HasCube(cubeType) && cubeCatalog.CubeTypeDataOf(cubeType).cubeData.category != CubeCategory.Cosmetic)
                {
                    depotCube.sellButton.SetActive(false);
                    depotCube.newCubeSpriteGobj.SetActive(true);
                }

                if (depotCubePrice.nonPurchasableWithGC)
                {
                    depotCube.gcButton.SetActive(false);
                }
            }

            // Some sprite names are string-table keys that must be looked up; the rest are used as
            // they stand.
            string spriteName = cubeData.cubeData.localiseSprite
            ? StringTableBase<StringTable>.Instance.GetString(cubeData.spriteName)
            : cubeData.spriteName;

            depotCube.cubeSprite.spriteName = spriteName;
            // Resizes the sprite to its native pixel size after the sprite name changes.
            depotCube.cubeSprite.MakePixelPerfect();
        }
    }

    private bool IsCubeHCOnly(uint softCurrencyValue)
    {
        // Only a soft price of exactly uint.MaxValue counts as HC-only; any other value, including
        // 0, does not.
        return softCurrencyValue == uint.MaxValue;
    }

    private void UpdateCubeCategory()
    {
        if (_categoryButtons == null)
        {
            _categoryButtons = toggleButtonGroup.GetComponentsInChildren<UICubeCategoryButton>();
        }

        for (int i = 0; i < _categoryButtons.Length; i++)
        {
            // Clicks the first toggle whose category matches; if none match, no toggle is clicked.
            if (_categoryButtons[i].cubeCategory == currentCategory.category)
            {
                var toggleButton = _categoryButtons[i].GetComponent<UIToggleButtonBroadcaster>();

                toggleButton.OnClick();
                break;
            }
        }
    }

    #endregion Cube Depot Functions

    private void Update()
	{
        // on orientation change? refresh
        if (_lastResolution.x != Screen.width || _lastResolution.y != Screen.height)
        {
            // The size is recorded before the deferred layout is requested, so frames that pass
            // while it waits do not request it again.
            _lastResolution.x = Screen.width;
            _lastResolution.y = Screen.height;
            UpdateCubeButtons();
        }
	}
}
