/*
 * The track sound of one machine. PhysicsTick samples the rpm of its active tracks; Tick plays
 * the first active track's audio event on the body while any of them turns, and stops it when all
 * are still.
 */
using Fabric;
using Simulation;
using UnityEngine;

internal sealed class TrackGroup
{
	const float MOVING_RPM_RATIO = 0.01f;

	Rigidbody _rigidbody;

	CubeTankTrack[] _tracks;

	float _rpmRatio;

	string _playingEvent;

	public TrackGroup(Rigidbody rigidbody, CubeTankTrack[] tracks)
	{
		_rigidbody = rigidbody;
		_tracks = tracks;
	}

	public void PhysicsTick()
	{
		_rpmRatio = 0f;
		for (int i = 0; i < _tracks.Length; i++)
		{
			CubeTankTrack track = _tracks[i];
			if (track != null && track.gameObject.activeSelf)
			{
				track.CalculatRPM();
				_rpmRatio = Mathf.Max(_rpmRatio, track.maxRPMRatio);
			}
		}
	}

	public void Tick()
	{
		bool moving = _rpmRatio > MOVING_RPM_RATIO;
		if (moving && _playingEvent == null)
		{
			CubeTankTrack track = GetActiveTrack();
			if (track != null)
			{
				_playingEvent = track.audioEvent;
				EventManager.Instance.PostEvent(_playingEvent, EventAction.PlaySound, null, _rigidbody.gameObject);
			}
		}
		else if (!moving && _playingEvent != null)
		{
			EventManager.Instance.PostEvent(_playingEvent, EventAction.StopSound, null, _rigidbody.gameObject);
			_playingEvent = null;
		}
	}

	CubeTankTrack GetActiveTrack()
	{
		for (int i = 0; i < _tracks.Length; i++)
		{
			if (_tracks[i] != null && _tracks[i].gameObject.activeSelf)
			{
				return _tracks[i];
			}
		}
		return null;
	}
}
