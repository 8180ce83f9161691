using UnityEngine;

/// <summary>
/// Follows the pointer with the sprite of the weapon waiting to be placed in a slot.
/// </summary>
public sealed class WeaponReorderCursor : MonoBehaviour
{
    public UISprite weaponSprite;

    internal void ShowSpriteAndActivate(string spriteName)
    {
        weaponSprite.spriteName = spriteName;
        gameObject.SetActive(true);
    }

    internal void Deactivate()
    {
        gameObject.SetActive(false);
    }

    internal bool IsActive()
    {
        return gameObject.activeSelf;
    }

    void Update()
    {
        transform.position = Input.mousePosition;
    }
}
