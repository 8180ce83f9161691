/*
 * The altimeter cube: once handed its machine's altitude ticker it follows the machine's height
 * until it is destroyed.
 */
using UnityEngine;

internal sealed class CubeAltimeter : MonoBehaviour
{
	AltitudeTicker _manager;

	public float altitude { get; private set; }

	public void SetAltimeterManager(AltitudeTicker manager)
	{
		Unsubscribe();
		_manager = manager;
		_manager.Subscribe(OnAltitude, OnActive);
	}

	void OnAltitude(float height)
	{
		altitude = height;
	}

	void OnActive(bool active)
	{
	}

	void OnDestroy()
	{
		Unsubscribe();
	}

	void Unsubscribe()
	{
		if (_manager != null)
		{
			_manager.Unsubscribe(OnAltitude, OnActive);
			_manager = null;
		}
	}
}
