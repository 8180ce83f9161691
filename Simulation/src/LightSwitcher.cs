/*
 * At start, keeps either a child Projector or a child Light according to the quality level. At
 * level 2 or below the Light component is destroyed and the projector ignores the build-placement
 * layers; above that the Projector is destroyed.
 */
using UnityEngine;

public sealed class LightSwitcher : MonoBehaviour
{
	void Start ()
	{
		if (QualitySettings.GetQualityLevel() <= 2) {
			Projector projector = GetComponentInChildren<Projector>();
			projector.ignoreLayers = PhysicsLayers.BuildPlacementMask;
		
			Light light = GetComponentInChildren<Light>();
			GameObject.Destroy(light);
		} else {
			GameObject.Destroy(GetComponentInChildren<Projector>());
		}
	}
}
