/*
 * Lays out one button for each owned, active part of the current category in a grid inside a
 * clipped, slider-driven panel, and rebuilds the grid when the category or the screen size
 * changes. ShowCubeSelector and category payloads arriving through Listen both call
 * UpdateCubeButtons. That method places clones of the hidden template widget row by row, then
 * starts a coroutine that sizes the scroll area one frame later. Update compares the screen with
 * the resolution stored at the end of each layout, so any resize triggers a full rebuild.
 * UpdateCubeCategory clicks the category toggle that matches the shared CategorySelection, so the
 * tab strip agrees with the grid.
 */
using DG.Tweening;
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.SignalChain;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Svelto.Tasks;

public sealed partial class CubeSelectorLayout : MonoBehaviour, IChainListener
{
    [Inject]
    internal ICubeCatalog cubeCatalog{ private get; set; }
    [Inject]
    internal CubeInventory cubeInventory{ private get; set; }
    [Inject]
    internal IGameObjectFactory gameObjectFactory{ private get; set; }
    [Inject]
    internal IMonoBehaviourFactory mbFactory{ private get; set; }
    [Inject]
    internal CategorySelection currentCategory{ private get; set;}

    const float MIN_SCREEN_HEIGHT = 600f;

    public void Listen( object payload )
    {
        if (payload is CubeCategory)
        {
            // The payload is converted through its integer value back to CubeCategory and written
            // to the injected selection, which both UpdateCubeButtons and UpdateCubeCategory read.
            this.currentCategory.category = (CubeCategory) Convert.ToInt32(payload);
            UpdateCubeButtons();
        }
    }
    
    public GameObject cubeWidget;
    public GameObject panel;
    public UISlider slider;

    public UIToggleButtonGroup toggleButtonGroup;
    
    public Vector2 cubeWidgetSize;
    
    public float rightBorder;
    public float leftBorder;
    public float spacing;
    public Vector3 spriteScale;

    Vector2 _lastResolution;
    UISliderPanelMover _panelMover;
    UIPanel _panel;
    UICubeCategoryButton[] _categoryButtons;


    void Start()
    {
        // The template stays inactive, and each clone is activated in CreateButton, so the
        // template itself never shows in the grid.
        cubeWidget.SetActive(false);
        _panelMover = panel.GetComponent<UISliderPanelMover>();
        _panel = panel.GetComponent<UIPanel>();
    }
    
    public void ShowCubeSelector()
    {
        UpdateCubeButtons();
        UpdateCubeCategory();
    }
    
    void UpdateCubeButtons()
    {
        ClearCubeButtons();
        int buttonsPerRow = GetButtonsInWidth();
        // x starts at -1 because it is incremented before each placement, so the first matching
        // part lands in column 0; y counts rows downward as 0, -1, -2.
        float x = -1;
        float y = 0;
        
        // The gap is the width left over after the buttons, split evenly over buttonsPerRow + 1
        // slots. Example: width 1000, borders 50 and 50, widget 100 and spacing 20 give 7 per row
        // and a gap of (900 - 700) / 8 = 25.
        float horBorder = Screen.width - leftBorder - rightBorder;
        horBorder -= buttonsPerRow * cubeWidgetSize.x;
        horBorder /= (buttonsPerRow + 1);

        // This works out to half a gap: in the example above, (900 - 7 * 125) / 2 = 12.5, so
        // column x sits at x * 125 + 12.5.
        float screenPositionOffset = Screen.width - leftBorder - rightBorder - (buttonsPerRow * (cubeWidgetSize.x + horBorder));
        screenPositionOffset/= 2;

        foreach (var key in cubeCatalog.cubeKeys)
        {
            // Only parts that are active in the catalog, held in the inventory and in the current
            // category get a button, and catalog order sets grid order.
            if (cubeCatalog.CubeTypeDataOf(key).active && cubeInventory.HasCube(key) &&
                cubeCatalog.CubeTypeDataOf(key).cubeData.category == currentCategory.category)
            {
                x++;
                // Wrapping at x == buttonsPerRow starts a new row one widget height plus gap
                // lower, so the vertical gap is the same as the horizontal one.
                if (x == buttonsPerRow)
                {
                    x = 0;
                    y--;
                }
                Vector2 pos = new Vector2(x * (cubeWidgetSize.x + horBorder) + screenPositionOffset, y * (cubeWidgetSize.y + horBorder));
                CreateButton(pos, key);
            }
       }

        // -(int)y is the number of rows below the first, so 10 parts at 7 per row pass 1 and an
        // empty grid passes 0. The resolution is stored only after the layout is done, and Update
        // compares against it.
        TaskRunner.Instance.Run(UpdateSlider(-(int)y, horBorder), true);
        _lastResolution.x = Screen.width;
        _lastResolution.y = Screen.height;
    }

    IEnumerator UpdateSlider(int rowCount, float verSpacing)
    {
        // Waits one frame before reading the panel's clip region and resizing the scroll area.
        yield return null;
        float panelSize = Mathf.Abs(rowCount) * (cubeWidgetSize.y + verSpacing);

        if (panelSize > _panel.finalClipRegion.w)
        {
            // When the content is taller than the visible clip height, the size is reduced by the
            // clip height minus one widget height. Example: rowCount 5, widget height 100, gap 25
            // and clip height 400 give 625 + (100 - 400) = 325.
            panelSize = panelSize + (cubeWidgetSize.y - _panel.finalClipRegion.w);
        }

        _panelMover.panelSize.y = panelSize;
        slider.ForceUpdate();
    }
    
    int GetButtonsInWidth()
    {
        float topWidth = Screen.width - leftBorder - rightBorder;
        // The usable width is divided by widget width plus spacing and floored. A screen narrower
        // than one widget gives 0, and then every wrap check in UpdateCubeButtons fires, so each
        // button gets its own row.
        int count = (int)Mathf.Floor(topWidth / (cubeWidgetSize.x + spacing));
        return count;
    }

    void CreateButton(Vector2 newPos, CubeTypeID type)
    {
        Vector3 newLocalPos = new Vector3(newPos.x, newPos.y, 0);
        
        var cubeWidget = this.gameObjectFactory.Build(this.cubeWidget);
        cubeWidget.transform.parent = panel.transform;
        cubeWidget.transform.localScale = Vector3.one;
        cubeWidget.transform.localPosition = newLocalPos;
        CubeTypeData data = cubeCatalog.CubeTypeDataOf(type);
        cubeWidget.name = StringTable.Instance.GetString(data.nameStrKey);
        cubeWidget.SetActive(true);
        
        var button = cubeWidget.GetComponent<SelectorCubeButton>();
        if(button != null)
        {
            button.type = type;
            button.nameLabel.text = StringTable.Instance.GetString(data.nameStrKey);
            
            // Stays 0 when the inventory does not report the part.
            uint numberOfOwns = 0;
            if (this.cubeInventory.HasCube(type))
            {
                numberOfOwns = this.cubeInventory.GetCount((CubeTypeID)type);
            }
            
            button.numberOwnesLabel.text = numberOfOwns.ToString();

            string textureName;
            // Parts flagged localiseSprite store a string key, so their sprite name is looked up
            // in the string table; other parts use spriteName directly.
            if (data.cubeData.localiseSprite)
            {
                textureName = StringTable.Instance.GetString(data.spriteName);
            }
            else
            {
                textureName = data.spriteName;
            }
            button.cubeSprite.spriteName = textureName;
            // MakePixelPerfect resets the sprite to its native size, so spriteScale is multiplied
            // in afterwards; applied earlier, it would be overwritten.
            button.cubeSprite.MakePixelPerfect();
            
            var scale = button.cubeSprite.transform.localScale;
            scale.x *= spriteScale.x;
            scale.y *= spriteScale.y;
            button.cubeSprite.transform.localScale = scale;

            // The command is built through the factory with a callback that adds it to buttonRoot,
            // and it is told which part this button selects.
            var setCurrentCubeTypeCommand = this.mbFactory.Build<SetCurrentCubeTypeCommand>(() => button.buttonRoot.AddComponent<SetCurrentCubeTypeCommand>());
            setCurrentCubeTypeCommand.cube = type;
        }
    }
    
    void UpdateCubeCategory()
    {
        // The category buttons are looked up once and cached, so toggles added later will not be
        // found.
        if (_categoryButtons == null)
        {
            _categoryButtons = toggleButtonGroup.GetComponentsInChildren<UICubeCategoryButton>();
        }
        for (var i = 0; i < _categoryButtons.Length; i++)
        {
            if (_categoryButtons[i].cubeCategory == currentCategory.category)
            {
                var broadcaster = _categoryButtons[i].GetComponent<UIToggleButtonBroadcaster>();
                // Simulates a click on the first toggle whose category matches, then stops; if
                // none match, nothing is clicked.
                broadcaster.OnClick();
                return;
            }
        }
    }
    
    void Update()
    {
        if (_lastResolution.x != Screen.width || _lastResolution.y != Screen.height)
        {
            UpdateCubeButtons();
        }
    }
}
