using Svelto.IoC;
using UnityEngine;

/// <summary>
/// One weapon slot of the loadout screen: the weapon sub-category it holds, its place in the order
/// and the state a click acts on. Showing a weapon makes it selectable and an empty slot empty;
/// while a new weapon waits to be placed, a click places it.
/// </summary>
public sealed class WeaponReorderButton : MonoBehaviour
{
    public enum ButtonState
    {
        EMPTY,
        Select,
        Place,
        Move,
        Delete
    }

    public UISprite weaponSprite;
    public UILabel weaponLabel;
    public GameObject selectedMarker;

    [Inject]
    internal WeaponReorderScreen Screen { private get; set; }

    internal WeaponReorderView view;

    internal WeaponSubCategory weaponSubCategory;
    internal ButtonState buttonState;
    internal int index;
    internal int newIndex;

    void OnClick()
    {
        if (view.weaponCursor.IsActive())
            buttonState = ButtonState.Place;

        Screen.HandleSlotClick(this);
    }

    internal void ShowWeaponSlot(WeaponSubCategory subCategory, string spriteName, string weaponName)
    {
        weaponSubCategory = subCategory;
        weaponSprite.spriteName = spriteName;
        weaponSprite.gameObject.SetActive(true);
        weaponLabel.text = weaponName;
        buttonState = ButtonState.Select;
    }

    internal void ShowEmptyWeaponSlot()
    {
        weaponSubCategory = null;
        weaponSprite.gameObject.SetActive(false);
        weaponLabel.text = string.Empty;
        buttonState = ButtonState.EMPTY;
    }

    internal void ShowSelectedSlot(bool selected)
    {
        selectedMarker.SetActive(selected);
    }

    /// <summary>
    /// A refused delete leaves the weapon selectable again.
    /// </summary>
    internal void CancelDelete()
    {
        buttonState = ButtonState.Select;
    }
}
