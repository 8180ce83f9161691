/*
 * Applies the current Unity quality level's image-effect settings to this camera and to every
 * camera in the scene. They are applied on enable and again after any render in which the quality
 * level has changed. Each pass first turns HDR and depth textures off. It then sets per-layer
 * culling distances and picks SSAO, SMAA, the rendering path, fog, bloom and the damage overlay
 * from the entry that the level indexes.
 */
using System;
using Robocraft.ImageEffects;
using Smaa;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public sealed class ImageEffectsQualitySetter : MonoBehaviour
{
	/// <summary>
	/// Indexed directly by the quality level, so it needs an entry for every level or
	/// UpdateSettings throws.
	/// </summary>
	public ImageFXQSetting[] qualityLevelSettings;

	/// <summary>
	/// The level applied last, compared after each render to spot a change.
	/// </summary>
	private int _currentQuality;

	private void OnEnable()
	{
		UpdateSettings();
	}

	private void OnPostRender()
	{
		if (_currentQuality != QualitySettings.GetQualityLevel())
		{
			UpdateSettings();
		}
	}

	private void UpdateSettings()
	{
		_currentQuality = QualitySettings.GetQualityLevel();
		for (int i = 0; i < Camera.allCamerasCount; i++)
		{
			Camera.allCameras[i].hdr = false;
			Camera.allCameras[i].depthTextureMode = DepthTextureMode.None;
		}
		Camera component = GetComponent<Camera>();
		// Unity expects 32 layer entries. Any layer not set below gets 270 units.
		float[] array = new float[32];
		for (int num = 0; num < array.Length; num++)
		{
			array[num] = 270f;
		}
		array[PhysicsLayers.LayerIndex13] = 650f;
		array[PhysicsLayers.LayerIndex20] = 650f;
		// These two layers use TerrainCullingDistance and the next three use CullingDistance. With
		// the defaults that is 650 and 100 units.
		array[PhysicsLayers.LayerIndex14] = qualityLevelSettings[_currentQuality].TerrainCullingDistance;
		array[PhysicsLayers.LayerIndex12] = qualityLevelSettings[_currentQuality].TerrainCullingDistance;
		array[PhysicsLayers.LayerIndex3] = qualityLevelSettings[_currentQuality].CullingDistance;
		array[PhysicsLayers.LayerIndex1] = qualityLevelSettings[_currentQuality].CullingDistance;
		array[PhysicsLayers.LayerIndex5] = qualityLevelSettings[_currentQuality].CullingDistance;
		component.layerCullDistances = array;
		// Distance is measured from the camera position rather than along the view axis, and the
		// fog below copies this choice.
		component.layerCullSpherical = true;
		ScreenSpaceAmbientObscurance component2 = GetComponent<ScreenSpaceAmbientObscurance>();
		if (component2 != null)
		{
			if (!qualityLevelSettings[_currentQuality].SSAOOn)
			{
				Utility.Console.LogWarning(ResourceStrings.Lookup(-700113163));
				component2.enabled = false;
			}
			else
			{
				Utility.Console.LogWarning(ResourceStrings.Lookup(-700113183));
				component2.enabled = true;
			}
		}
		SMAA component3 = GetComponent<SMAA>();
		if (component3 != null)
		{
			if (!qualityLevelSettings[_currentQuality].AA)
			{
				Utility.Console.LogWarning(ResourceStrings.Lookup(-700113188));
				component3.enabled = false;
			}
			else
			{
				Utility.Console.LogWarning(ResourceStrings.Lookup(-700113372));
				component3.enabled = true;
			}
		}
		// Every camera renders forward with no depth texture, and the fog component is turned off.
		if (!qualityLevelSettings[_currentQuality].DeferredShading)
		{
			Utility.Console.LogWarning(ResourceStrings.Lookup(-700113393));
			for (int j = 0; j < Camera.allCamerasCount; j++)
			{
				Camera.allCameras[j].renderingPath = RenderingPath.Forward;
				Camera.allCameras[j].depthTextureMode = DepthTextureMode.None;
			}
			RobocraftGlobalFog component4 = GetComponent<RobocraftGlobalFog>();
			if (component4 != null)
			{
				component4.enabled = false;
			}
		}
		else
		{
			for (int k = 0; k < Camera.allCamerasCount; k++)
			{
				// UI cameras stay on forward rendering without a depth texture. All other cameras
				// switch to deferred rendering with a depth texture.
				if (Camera.allCameras[k].GetComponent<UICamera>() == null)
				{
					Camera.allCameras[k].renderingPath = RenderingPath.DeferredShading;
					Camera.allCameras[k].depthTextureMode = DepthTextureMode.Depth;
				}
				else
				{
					Camera.allCameras[k].renderingPath = RenderingPath.Forward;
				}
			}
			RobocraftGlobalFog component5 = GetComponent<RobocraftGlobalFog>();
			if (component5 != null)
			{
				// Fog follows the scene's RenderSettings.fog and uses radial distance whenever
				// culling is spherical.
				component5.enabled = RenderSettings.fog;
				component5.useRadialDistance = component.layerCullSpherical;
			}
		}
		BloomOptimized component6 = GetComponent<BloomOptimized>();
		if (component6 != null)
		{
			// Bloom is enabled in every mode except Off. HDR stays off on all cameras in all three
			// modes.
			if (qualityLevelSettings[_currentQuality].BloomAndFlares == BloomAndFlaresModes.Off)
			{
				Utility.Console.LogWarning(ResourceStrings.Lookup(-700113305));
				component6.enabled = false;
				for (int l = 0; l < Camera.allCamerasCount; l++)
				{
					Camera.allCameras[l].hdr = false;
				}
			}
			else if (qualityLevelSettings[_currentQuality].BloomAndFlares == BloomAndFlaresModes.HDROff)
			{
				Utility.Console.LogWarning(ResourceStrings.Lookup(-700113319));
				component6.enabled = true;
				for (int m = 0; m < Camera.allCamerasCount; m++)
				{
					Camera.allCameras[m].hdr = false;
				}
			}
			else if (qualityLevelSettings[_currentQuality].BloomAndFlares == BloomAndFlaresModes.HDROn)
			{
				Utility.Console.LogWarning(ResourceStrings.Lookup(-700112990));
				component6.enabled = true;
				for (int n = 0; n < Camera.allCamerasCount; n++)
				{
					Camera.allCameras[n].hdr = false;
				}
			}
		}
		OverlayEffectController component7 = GetComponent<OverlayEffectController>();
		if (component7 != null)
		{
			component7.enabled = qualityLevelSettings[_currentQuality].DamageOverlay;
		}
	}
}
