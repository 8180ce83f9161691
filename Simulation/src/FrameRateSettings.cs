/*
 * Loads, applies and saves the player's frame-rate cap through PlayerPrefs. Load reads the target
 * rate (default 60) and the limit flag (default on), then applies them. Save updates both fields,
 * applies them, and writes them back. Applying sets Unity's target frame rate, using -1 when
 * limiting is off, and always sets vsync to zero.
 */
using UnityEngine;

internal sealed class FrameRateSettings
{
	public int GetFrameRate()
	{
		return _targetFPS;
	}

	public bool IsFrameLimitEnabled()
	{
		return _limitFPS;
	}

	public void Load()
	{
		_targetFPS = (int)(PlayerPrefs.GetInt((string)(ResourceStrings.Lookup(-700103858)), (int)(60)));
		// The flag is stored as an int, and only 1 counts as on, so any other stored value reads
		// as off.
		_limitFPS = (bool)(PlayerPrefs.GetInt((string)(ResourceStrings.Lookup(-700097352)), (int)(1)) == 1);
		ApplyFrameRate((int)(_targetFPS));
	}

	public void Save(bool LimitFPSisOn, int targetFPSIndex)
	{
		// The flag is assigned before applying because ApplyFrameRate reads it to choose between
		// the given rate and -1.
		_limitFPS = (bool)(LimitFPSisOn);
		_targetFPS = (int)(targetFPSIndex);
		ApplyFrameRate((int)(targetFPSIndex));
		PlayerPrefs.SetInt((string)(ResourceStrings.Lookup(-700103858)), (int)(targetFPSIndex));
		if ((bool)(LimitFPSisOn))
			PlayerPrefs.SetInt((string)(ResourceStrings.Lookup(-700097352)), (int)(1));
		else
			PlayerPrefs.SetInt((string)(ResourceStrings.Lookup(-700097352)), (int)(0));
	}

	private void ApplyFrameRate(int fps)
	{
		if (!IsFrameLimitEnabled())
			fps = (int)(-1);
		Application.targetFrameRate = (int)(fps);
		// Unity only honours targetFrameRate when vSyncCount is zero, so vsync is turned off on
		// every apply.
		QualitySettings.vSyncCount = (int)(0);
		QualitySettings.maxQueuedFrames = (int)(3);
	}

	private int _targetFPS;

	private bool _limitFPS = (bool)(true);
}
