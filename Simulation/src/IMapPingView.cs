/// <summary>
/// A map ping view giving its initial color and scale, camera distance and two percentage settings,
/// and setting its scale, colors and label.
/// </summary>
internal interface IMapPingView : Svelto.ES.Legacy.IComponent
{
	UnityEngine.Color GetMapPingInitialColor();
	UnityEngine.Vector3 GetMapPingInitialScale();
	float GetCameraDistance();
	float GetDecresingColorPercentage();
	float GetScalingUpPercentage();
	void SetMapPingScale(UnityEngine.Vector3 scale);
	void SetMapPingColor(UnityEngine.Color color, UnityEngine.Color outlineColor);
	void SetMapPingLabel(string label);
}
