using Mothership;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.Ticker;
using System.Runtime.CompilerServices;
using System;

/// <summary>
/// Loadout slot screen: reorders weapons, places a pending sub-category or deletes one, and reports
/// the result when hidden.
/// </summary>
internal sealed class WeaponReorderScreen : IGuiScreen, IComponent, ITickable
{
    Action<WeaponReorderButton[]> buttonsChanged = (WeaponReorderButton[] _) => { };
    
    Action<WeaponSubCategory> subCategoryChosen = (WeaponSubCategory _) => { };

    WeaponReorderButton selectedButton;
    WeaponReorderCursor cursor;

    WeaponReorderView reorderView;
    WeaponReorderButton[] buttons;
    WeaponSubCategory pendingSubCategory;
    /// <summary>
    /// True means reorder; ShowSubCategory turns it off until a slot is placed.
    /// </summary>
    bool reorderMode = true;
    
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddButtonsListener(Action<WeaponReorderButton[]> proc) { buttonsChanged += proc; }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveButtonsListener(Action<WeaponReorderButton[]> proc) { buttonsChanged -= proc; }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddSubCategoryListener(Action<WeaponSubCategory> proc) { subCategoryChosen += proc; }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveSubCategoryListener(Action<WeaponSubCategory> proc) { subCategoryChosen -= proc; }
    
    ScreenResult IGuiScreen.GetNavigationConfig()
    {
        RefreshSlots();
        reorderView.Show();
        return ScreenResult.OpenScreen;
    }

    bool IGuiScreen.Hide()
    {
        cursor.Deactivate();
        // The change is reported on hide, so closing the screen commits the result; it must run
        // before the view is hidden.
        NotifyChanges();
        reorderView.Hide();
        return true;
    }

    bool IGuiScreen.IsActive()
    {
        if (reorderView == null)
            return false;
        return reorderView.IsActive();
    }

    [Inject]
    internal WeaponSubCategoryUtility SubCategoryUtility { private get; set; }
    [Inject]
    internal GuiScreenManager ScreenNavigator { private get; set; }
    [Inject]
    internal WeaponOrderController OrderProvider { private get; set; }

    public GuiScreens GetScreenType() { return GuiScreens.ManageLoadoutScreen; }
    public TopBarStyle GetTopBarStyle() { return TopBarStyle.OffScreen; }
    public ShortCutMode GetShortCutMode() { return ShortCutMode.OnlyEsc; }
    public bool IsBackgroundEnabled() { return true; }
    public bool IsModal() { return false; }

    public void EnableBackground(bool show){}

    public void SetView(WeaponReorderView view)
    {
        reorderView = view;
        buttons = view.buttons;
        cursor = view.weaponCursor;
    }

    public void ShowSubCategory(WeaponSubCategory subCategory)
    {
        // Placement mode stays on until the player clicks a slot in Place state.
        reorderMode = false;
        pendingSubCategory = subCategory;
        var spriteName = SubCategoryUtility.GetWeaponSpriteBySubCategory(pendingSubCategory);
        cursor.ShowSpriteAndActivate(spriteName);

        ScreenNavigator.SetScreenState(GuiScreens.ManageLoadoutScreen, GuiInputType.Show);
    }

    public void HandleButton(ButtonType buttonType)
    {
        switch (buttonType)
        {
            case ButtonType.WeaponReorderDeleteConfirm:

                // Reports the deleted sub-category through the same event used for placement, and
                // relies on selectedButton having been set by the earlier slot click.
                subCategoryChosen(selectedButton.weaponSubCategory);
                selectedButton.ShowEmptyWeaponSlot();
                reorderView.HideConfirmDeleteDialog();
                break;

            case ButtonType.Confirm:

                ScreenNavigator.SetScreenState(GuiScreens.None, GuiInputType.Hide);
                break;

            case ButtonType.WeaponReorderDeleteCancel:

                selectedButton.CancelDelete();
                reorderView.HideConfirmDeleteDialog();
                break;
        }
    }

    public void HandleSlotClick(WeaponReorderButton button)
    {
        selectedButton = button;
        switch (button.buttonState)
        {
            case WeaponReorderButton.ButtonState.Select:
                HighlightSlot(button);
                break;
            case WeaponReorderButton.ButtonState.Place:
                SelectSlot(button);
                break;
            case WeaponReorderButton.ButtonState.Move:
                SwapSlots(button);
                break;
            case WeaponReorderButton.ButtonState.Delete:
                ConfirmDelete(button);
                break;
        }
    }

    private void ConfirmDelete(WeaponReorderButton button)
    {
        WeaponSubCategory subCategory = button.weaponSubCategory;
        string categoryKey = string.Format(ResourceStrings.Lookup(-700065143), subCategory.weaponCategory.ToString(), subCategory.weaponSize.ToString());
        string subCategoryName = StringTableBase<StringTable>.Instance.GetString(categoryKey);
        var titleKey = StringTableBase<StringTable>.Instance.GetReplaceString(ResourceStrings.Lookup(-700065031), ResourceStrings.Lookup(-700065087), subCategoryName);
        reorderView.ShowConfirmDeleteDialog(titleKey);
    }

    private void SelectSlot(WeaponReorderButton button)
    {
        // The pending category is applied only once; after this, Place clicks just highlight.
        if (!reorderMode)
        {
            ShowSlot(button, pendingSubCategory);
            cursor.Deactivate();
            reorderMode = true;
        }
        HighlightSlot(button);
    }

    private void SwapSlots(WeaponReorderButton button)
    {
        var moveIndex = button.newIndex;
        // newIndex must be a valid index into buttons.
        var otherButton = buttons[moveIndex];
        WeaponSubCategory otherSubCategory = otherButton.weaponSubCategory;
        
        // The other sub-category is read first, because ShowSlot may overwrite the button's own.
        ShowSlot(otherButton, button.weaponSubCategory);
        ShowSlot(button, otherSubCategory);
        HighlightSlot(otherButton);
    }

    private void RefreshSlots()
    {
        WeaponOrder weaponOrder = OrderProvider.GetWeaponOrder();
        for (int i = 0; i < buttons.Length; i++)
        {
            WeaponSubCategory weaponSubCategory = weaponOrder.GetSubCategoryByIndex(i);
            WeaponReorderButton button = buttons[i];
            
            button.index = i;
            button.weaponSubCategory = weaponSubCategory;
            ShowSlot(button, weaponSubCategory);
        }
        // A null argument highlights the first button.
        HighlightSlot(null);
        // The cursor is kept while a pending category exists, so a placement survives a refresh.
        if (pendingSubCategory == null)
            cursor.Deactivate();
    }

    private void HighlightSlot(WeaponReorderButton current)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            WeaponReorderButton button = buttons[i];
            // Once current is set to the first button, it stays set for the rest of the loop.
            if (current == null) 
                current = button;
            
            if (current == button)
            {
                current.ShowSelectedSlot(true);
                reorderView.HighlightButton(current.gameObject);
            }
            else
            {
                buttons[i].ShowSelectedSlot(false);
            }
        }
    }

    private void ShowSlot(WeaponReorderButton button, WeaponSubCategory subCategory)
    {
        // Null and non-weapon categories both show an empty slot.
        if (subCategory == null || subCategory.IsNotAWeapon())
        {
            button.ShowEmptyWeaponSlot();
        }
        else
        {
            var categoryKey = string.Format(ResourceStrings.Lookup(-700065143), subCategory.weaponCategory.ToString(), subCategory.weaponSize.ToString());
            var weaponName = StringTableBase<StringTable>.Instance.GetString(categoryKey);
            var spriteName = SubCategoryUtility.GetWeaponSpriteBySubCategory(subCategory);
            button.ShowWeaponSlot(subCategory, spriteName, weaponName);
        }
    }

    private void NotifyChanges()
    {
        // Only one event fires: the full button array in reorder mode, otherwise the pending
        // sub-category.
        if (reorderMode)
        {
            buttonsChanged(buttons);
        }
        else
        {
            subCategoryChosen(pendingSubCategory);
        }
    }

    public void Tick(float deltaTime)
    {
        // Toggles the screen on the shortcut, but only in the default build mode while shortcuts
        // are active.
        if (PlayerInput.GetInstance().GetButtonDown(ResourceStrings.Lookup(-700114198)) && ScreenNavigator.IsBuildModeDefault() && ScreenNavigator.GetShortCutMode() != ShortCutMode.NoKeyboardInputAllowed)
            ScreenNavigator.SetScreenState(GuiScreens.ManageLoadoutScreen, GuiInputType.Toggle);
    }
}
