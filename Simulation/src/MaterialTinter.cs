/*
 * Recolours a game object by team. Every mesh and skinned mesh renderer under it, including
 * inactive ones, gets each material swapped for a tinted copy chosen by shader name, and every
 * particle system not tagged to be ignored gets a team start colour. The static shader table tells
 * which colour property to set and which colour each team uses. The per-instance dictionaries keep
 * the tinted copy for each source material, so that material is tinted only once per team.
 * ApplyTeamColors is the entry point and hands each renderer array to ColourMesh.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Applies team colours to the renderers and particle systems of a game object
/// </summary>
class MaterialTinter
{
    static private Color etftBlue = new Color(0f, 0.431f, 1f);
    static private Color palettedRed = new Color(0.612f, 0f, 0.035f);
    /// <summary>
    /// The Light and Hit variants carry alpha below 1, unlike the opaque base colours above.
    /// </summary>
    static private Color etftBlueLight = new Color(0f, 0.431f, 1f, 0.274f);
    static private Color palettedRedLight = new Color(1f, 0f, 0f, 0.274f);
    static private Color etftBlueHit = new Color(0f, 0.376f, 1f, 0.49f);
    static private Color palettedRedHit = new Color(0.506f, 0f, 0f, 0.435f);

    static private Color terroristTankHullColour = new Color(0.45f, 0.75f, 0.905f, 1.0f);
    static private Color terroristTurretColour = new Color(0.875f, 0.27f, 0.27f, 1.0f);

    static private Color etftApcHullColour = new Color(0.0f, 0.39f, 1.0f, 1.0f);
    static private Color etftApcTurretColour = new Color(0.86f, 0.057f, 0.057f, 1.0f);
    static private Color etftMgCarrierHullColour = new Color(0.0f, 0.38f, 0.99f, 1.0f);
    static private Color etftMgCarrierTurretColour = new Color(1.0f, 0.0f, 0.0f, 1.0f);

    /// <summary>
    /// These two colours are used only for particle start colours, not for materials.
    /// </summary>
    static private Color red = new Color(1, 0.01f, 0.05f);
    static private Color blue = new Color(0f, 0.431f, 1f);

    /// <summary>
    /// Keyed by the instance id of the source material, one cache for each team, so the same source
    /// material can hold a different copy for each team.
    /// </summary>
    private Dictionary<int, Material> etftMaterials = new Dictionary<int, Material>();
    private Dictionary<int, Material> palettedMaterials = new Dictionary<int, Material>();
    /// <summary>
    /// Maps a shader name to its preset. Each preset gives the colour property name, the colour for
    /// each team and, in the first four entries only, a flag that also sets the rim colour.
    /// </summary>
    static private Dictionary<string, MaterialColorPreset> shaders = new Dictionary<string, MaterialColorPreset>()
    {
        { ResourceStrings.Lookup(-700059455), new MaterialColorPreset(ResourceStrings.Lookup(-700059623), etftBlue, palettedRed, true)},
        { ResourceStrings.Lookup(-700059640), new MaterialColorPreset(ResourceStrings.Lookup(-700059623), etftBlue, palettedRed, true)},
        { ResourceStrings.Lookup(-700059569), new MaterialColorPreset(ResourceStrings.Lookup(-700059623), etftBlue, palettedRed, true)},
        { ResourceStrings.Lookup(-700059222), new MaterialColorPreset(ResourceStrings.Lookup(-700059623), etftMgCarrierHullColour, etftMgCarrierTurretColour, true)},
        { ResourceStrings.Lookup(-700059139), new MaterialColorPreset(ResourceStrings.Lookup(-700059193), terroristTankHullColour, terroristTurretColour)},

        { ResourceStrings.Lookup(-700059339), new MaterialColorPreset(ResourceStrings.Lookup(-700111648), etftBlueLight, palettedRedLight)},
        { ResourceStrings.Lookup(-700059365), new MaterialColorPreset(ResourceStrings.Lookup(-700111648), etftBlueLight, palettedRedLight)},

        { ResourceStrings.Lookup(-700059295), new MaterialColorPreset(ResourceStrings.Lookup(-700111648), etftBlueHit, palettedRedHit)},

        { ResourceStrings.Lookup(-700058946), new MaterialColorPreset(ResourceStrings.Lookup(-700111648), etftApcHullColour, etftApcTurretColour)},

        { ResourceStrings.Lookup(-700059008), new MaterialColorPreset(ResourceStrings.Lookup(-700059623), etftMgCarrierHullColour, etftMgCarrierTurretColour)},

        { ResourceStrings.Lookup(-700058904), new MaterialColorPreset(ResourceStrings.Lookup(-700111648), etftBlue, palettedRed)},
    };

    public void ApplyTeamColors(bool IsBlue, GameObject gameObject)
    {
        // Passing true also gathers renderers on inactive children, so objects that are activated
        // later arrive already tinted.
        MeshRenderer[] mesh = gameObject.GetComponentsInChildren<MeshRenderer>(true);
        SkinnedMeshRenderer[] skinny = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        ColourMesh(IsBlue, mesh);
        ColourMesh(IsBlue, skinny);

        var systems = gameObject.GetComponentsInChildren<ParticleSystem>(true);
        for (var i = 0; i < systems.Length; i++)
        {
            // Particle systems with this tag keep their own start colour.
            if (!systems[i].CompareTag("IgnoreTeamColorization"))
                systems[i].startColor = IsBlue ? blue : red;
        }
    }

    private void ColourMesh(bool IsBlue, Renderer[] mesh)
    {
        for (int i = 0; i < mesh.Length; i++)
        {
            if (mesh[i] == null)
            {
                continue;
            }

            // The array is edited slot by slot and must be written back to the renderer at the end
            // of the loop for any change to take effect.
            Material[] meshMaterials = mesh[i].sharedMaterials;
            for (int j = 0; j < meshMaterials.Length; j++)
            {
                Material meshMaterial = meshMaterials[j];
                if (meshMaterial == null)
                {
                    continue;
                }
                // A material without a shader has no name to match against the preset table, so it
                // is left as it is.
                if (meshMaterial.shader == null)
                {
                    continue;
                }
                var dictionary = IsBlue ? etftMaterials : palettedMaterials;
                Material material;
                if (!dictionary.TryGetValue(meshMaterial.GetInstanceID(), out material))
                {
                    var shaderName = meshMaterial.shader.name;

                    MaterialColorPreset style;
                    // Materials whose shader has no preset stay untouched and are not cached, so
                    // they are checked again on every call.
                    if (shaders.TryGetValue(shaderName, out style))
                    {
                        // Tinting a copy keeps the shared original unchanged for every other
                        // object that uses it.
                        var materialCopy = new Material(meshMaterial);
                        var colour = IsBlue ? style.etftColour : style.palettedColour;
                        materialCopy.SetColor(style.propName, colour);

                        if (style.applyRimColour)
                        {
                            materialCopy.SetColor("_RimColor", style.rimColor);
                        }
                        meshMaterials[j] = materialCopy;

                        // Caching under the source material's id lets later renderers that share
                        // that material reuse this copy.
                        dictionary.Add(meshMaterial.GetInstanceID(), materialCopy);
                    }
                }
                else //We previously colourized and stored these materials. We can use them
                {
                    meshMaterials[j] = material;
                }
            }
            // Writing the whole array back is what actually swaps the materials on the renderer.
            mesh[i].sharedMaterials = meshMaterials;
        }
    }
}
