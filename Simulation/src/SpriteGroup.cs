using System.Collections.Generic;

/// <summary>
/// Sprites sharing one width and height.
/// </summary>
internal sealed class SpriteGroup
{
    public uint Width;

    public uint Height;

    public List<UISprite> Sprites;
}
