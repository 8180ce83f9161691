using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class ThumbnailSlot
{
    // Methods
    public ThumbnailSlot(Transform anchor, UISprite icon, Vector3 offset)
    {
        this.anchor = anchor;
        this.icon = icon;
        this.offset = offset;
    }

    // Members
    public Transform anchor;
    public UISprite icon;
    public Vector3 offset;
}
