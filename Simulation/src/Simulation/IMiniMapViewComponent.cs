using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// The minimap as the ping engines see it: its size and offset on screen, zoom, the ping
	/// context, the cursors shown over it and the indicator prefab of each kind of ping.
	/// </summary>
	public interface IMiniMapViewComponent
	{
		float GetScaledHalfMapSize();
		float GetUnscaledHalfMapSize();
		Vector2 GetPixelOffset();
		bool GetIsMinimapZoomed();
		void ToggleMinimap();
		bool GetIsPingContextActive();
		void SetIsPingContextActive(bool active);
		bool GetCanPing();
		void SetCanPing(bool canPing);
		float GetCloseTime();
		Texture2D GetDefaultMouseCursor();
		Texture2D GetPingMouseCursor();
		string GetPingIndicatorNameOfType(PingType type);
	}
}
