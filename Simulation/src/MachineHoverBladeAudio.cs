/*
 * Plays the machine's CubeHoverBlade loop on the machine's object while any of its hover blades are enabled, and stops it
 * when none do. The event is set on the prefab; without one nothing is posted.
 */
using Fabric;
using UnityEngine;

internal sealed class MachineHoverBladeAudio : MonoBehaviour
{
	public string loopEvent;

	CubeHoverBlade[] _parts = new CubeHoverBlade[0];

	bool _playing;

	void Start()
	{
		_parts = GetComponentsInChildren<CubeHoverBlade>();
	}

	void Update()
	{
		bool active = false;
		CubeHoverBlade[] parts = _parts;
		for (int i = 0; i < parts.Length; i++)
		{
			if (parts[i] != null && parts[i].isActiveAndEnabled)
			{
				active = true;
				break;
			}
		}
		if (active != _playing && !string.IsNullOrEmpty(loopEvent))
		{
			EventManager.Instance.PostEvent(loopEvent, active ? EventAction.PlaySound : EventAction.StopSound, null, gameObject);
			_playing = active;
		}
	}
}
