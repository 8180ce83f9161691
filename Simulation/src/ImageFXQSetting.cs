/*
 * Holds one quality level's image-effect switches and culling distances, edited per entry in
 * ImageEffectsQualitySetter.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class ImageFXQSetting
{
	public BloomAndFlaresModes BloomAndFlares;

	public bool AA = true;

	public bool SSAOOn = true;

	public bool DeferredShading = true;

	public float CullingDistance = 100f;

	public float TerrainCullingDistance = 650f;

	public bool DamageOverlay = true;
}
