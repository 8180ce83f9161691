/*
 * Plays the machine's CubeJet loop on the machine's object while any of its jets fire, and stops it
 * when none do. The event is set on the prefab; without one nothing is posted.
 */
using Fabric;
using UnityEngine;

internal sealed class MachineJetAudio : MonoBehaviour
{
	public string loopEvent;

	CubeJet[] _parts = new CubeJet[0];

	bool _playing;

	void Start()
	{
		_parts = GetComponentsInChildren<CubeJet>();
	}

	void Update()
	{
		bool active = false;
		CubeJet[] parts = _parts;
		for (int i = 0; i < parts.Length; i++)
		{
			if (parts[i] != null && parts[i].input)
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
