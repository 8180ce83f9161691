/*
 * Stores a palette entry's three colours at one byte per channel, plus a premium flag.
 */
using UnityEngine;
using Svelto.IoC;

public sealed class PaletteColor
{
    public Color32 diffuse
    {
        get;
        set;
    }

    public Color32 specular
    {
        get;
        set;
    }

    public Color32 overlayColor
    {
        get;
        set;
    }

    public bool isPremium
    {
        get;
        set;
    }

    /// <summary>
    /// Float Color inputs are converted to Color32 here, so each channel is clamped and kept only
    /// at byte precision.
    /// </summary>
    public PaletteColor( Color _diffuse, Color _specular, Color _overlayColor, bool _isPremium )
    {
        diffuse         = (Color32) _diffuse;
        specular        = (Color32) _specular;
        overlayColor    = (Color32) _overlayColor;
        isPremium       = _isPremium;
    }
}
