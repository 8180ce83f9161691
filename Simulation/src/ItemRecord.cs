using UnityEngine;

/// <summary>
/// A robot to publish to the shop: its garage slot, title, description and icon.
/// </summary>
internal sealed class ItemRecord
{
    readonly uint _itemId;
    readonly string _title;
    readonly string _description;
    readonly Texture2D _icon;

    public ItemRecord(uint itemId, string title, string description, Texture2D icon)
    {
        _itemId = itemId;
        _title = title;
        _description = description;
        _icon = icon;
    }

    public uint GetItemId()
    {
        return _itemId;
    }

    public string GetTitle()
    {
        return _title;
    }

    public string GetDescription()
    {
        return _description;
    }

    public Texture2D GetIcon()
    {
        return _icon;
    }
}
