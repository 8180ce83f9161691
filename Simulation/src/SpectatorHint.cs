/*
 * One hint shown to a spectator while waiting: a picture and its title.
 */
using UnityEngine;

internal sealed class SpectatorHint
{
    public readonly Texture2D texture;
    public readonly string title;

    public SpectatorHint(Texture2D texture, string title)
    {
        this.texture = texture;
        this.title = title;
    }
}
