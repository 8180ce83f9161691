using UnityEngine;

/// <summary>
/// How a shader's material is tinted per team: the colour property to set, the colour for each
/// side, and whether the rim colour is set too (the rim takes the preset's first colour).
/// </summary>
internal sealed class MaterialColorPreset
{
    public readonly string propName;
    public readonly Color etftColour;
    public readonly Color palettedColour;
    public readonly bool applyRimColour;
    public readonly Color rimColor;

    public MaterialColorPreset(string propName, Color etftColour, Color palettedColour, bool applyRimColour = false)
    {
        this.propName = propName;
        this.etftColour = etftColour;
        this.palettedColour = palettedColour;
        this.applyRimColour = applyRimColour;
        rimColor = etftColour;
    }
}
