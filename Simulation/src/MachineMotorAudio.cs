/*
 * Drives looping wheel and motor sounds for a machine from the state of its child CubeWheel
 * components, all posted through the Fabric EventManager onto one child "AudioWheel" object placed
 * at the rigidbody's centre of mass. Start finds the wheels, starts the spin sound, and starts one
 * motor sound per wheel level that has wheels. Update then runs about every quarter second, sums
 * RPM, load and slip over active wheels and pushes Fabric parameters only when a value changed
 * since the last push. The per-level counts built in Start decide which motor sounds Update,
 * OnEnable and OnDisable touch.
 */
using System.Collections.Generic;
using Fabric;
using UnityEngine;

public sealed class MachineMotorAudio : MonoBehaviour
{
	private const int NUM_WHEEL_LEVELS = 6;

	private const float WHEEL_RPM_SCALER = 2f;

	private const float WHEEL_LOAD_SCALER = 2f;

	private const float UPDATE_INTERVAL = 0.25f;

	private const int MAX_SKID_HISTORY = 8;

	private const float MAX_MASS = 3000f;

	private CubeInstance[] _wheelInstances;

	private GameObject _audioWheelGO;

	private CubeWheel[] _wheels = new CubeWheel[0];

	/// <summary>
	/// Wheel count per level, index level-1; filled once in Start and never changed, so it fixes
	/// which motor sounds exist for this machine's lifetime.
	/// </summary>
	private int[] _numMotorisedWheelsPerLevel = new int[NUM_WHEEL_LEVELS];

	private string _wheelSound = string.Empty;

	private string _impactSound = string.Empty;

	private string[] _motorSound = new string[NUM_WHEEL_LEVELS];

	/// <summary>
	/// Last values sent to Fabric, per level or overall, so parameters are only set when they
	/// change.
	/// </summary>
	private float[] lastRpmScale = new float[NUM_WHEEL_LEVELS];

	private float[] lastLoad = new float[NUM_WHEEL_LEVELS];

	private bool[] _lastMotorState = new bool[NUM_WHEEL_LEVELS];

	private float lastTotalRPMScale;

	private float lastWheelspinScale;

	private float lastSidewaysSkidScale;

	/// <summary>
	/// Clamp bounds keep every parameter strictly inside (0,1); the lower bound also acts as the
	/// "stopped" marker for motor RPM.
	/// </summary>
	private float _clampMin = 0.0001f;

	private float _clampMax = 0.9999f;

	/// <summary>
	/// Countdown for the Update throttle; starts at 0, so the first real update happens on the
	/// second frame once it goes negative.
	/// </summary>
	private float _timeToUpdate;

	private int _numWheelsOnGround;

	private int _lastNumWheelsOnGround;

	private Queue<float> _forwardSkidHistory = new Queue<float>();

	private Queue<float> _sidewaysSkidHistory = new Queue<float>();

	private bool _isWheelSoundPlaying;

	private bool _initialized;

	private void Start()
	{
		SetAudioNames();
		// Wheels are collected once; wheels added later are not tracked.
		_wheels = GetComponentsInChildren<CubeWheel>();
		int wheelCount = _wheels.Length;
		_wheelInstances = new CubeInstance[wheelCount];
		if (_wheels.Length > 0)
		{
			_audioWheelGO = new GameObject("AudioWheel");
			Transform audioTransform = _audioWheelGO.GetComponent<Transform>();
			audioTransform.parent = base.transform;
			audioTransform.localPosition = GetComponent<Rigidbody>().centerOfMass;
			// The spin sound plays whenever there is at least one wheel, independent of levels.
			EventManager.Instance.PostEvent(_wheelSound, EventAction.PlaySound, null, _audioWheelGO);
			_isWheelSoundPlaying = true;
			int level = 0;
			int levelSum = 0;
			for (int i = 0; i < wheelCount; i++)
			{
				if (!(_wheels[i] != null))
				{
					continue;
				}
				_wheelInstances[i] = _wheels[i].GetComponent<CubeInstance>();
				level = _wheels[i].Level;
				levelSum += level;
				if (level > 0 && level <= NUM_WHEEL_LEVELS)
				{
					// Only the first wheel of each level starts that level's motor sound and seeds
					// its LoadScale, so a level with three wheels still plays one sound.
					if (_numMotorisedWheelsPerLevel[level - 1] == 0)
					{
						EventManager.Instance.PostEvent(_motorSound[level - 1], EventAction.PlaySound, null, _audioWheelGO);
						EventManager.Instance.SetParameter(_motorSound[level - 1], "LoadScale", _wheels[i].load * WHEEL_LOAD_SCALER, _audioWheelGO);
					}
					_numMotorisedWheelsPerLevel[level - 1]++;
				}
			}
			level /= _wheels.Length;
			// BladeCount is the mean level over all wheels, e.g. levels 1, 3 and 5 give 3.
			float averageLevel = (float)levelSum / _wheels.Length;
			EventManager.Instance.SetParameter(_wheelSound, "BladeCount", averageLevel, _audioWheelGO);
		}
		_initialized = true;
	}

	private void Update()
	{
		// Skips work until the countdown drops below zero, or always when there are no wheels.
		if (_timeToUpdate >= 0f || _wheels.Length <= 0)
		{
			_timeToUpdate -= Time.deltaTime;
			return;
		}
		_timeToUpdate = UPDATE_INTERVAL;
		float forwardSkid = 0f;
		float sidewaysSkid = 0f;
		float totalRpmScale = 0f;
		float clampedLoad = 0f;
		_numWheelsOnGround = 0;
		float[] rpmPerLevel = new float[NUM_WHEEL_LEVELS];
		float[] loadPerLevel = new float[NUM_WHEEL_LEVELS];
		for (int i = 0; i < _wheels.Length; i++)
		{
			CubeWheel cubeWheel = _wheels[i];
			if (!(cubeWheel != null) || !cubeWheel.gameObject.activeSelf)
			{
				continue;
			}
			// A wheel at 2.5 times its maxRPM gives 1 before scaling, then 2 after
			// WHEEL_RPM_SCALER; the sign is dropped so reversing sounds the same.
			float rpmScale = cubeWheel.rpm / (cubeWheel.maxRPM * 2.5f);
			rpmScale = Mathf.Abs(rpmScale) * WHEEL_RPM_SCALER;
			totalRpmScale += rpmScale;
			float wheelLoad = cubeWheel.load * WHEEL_LOAD_SCALER;
			clampedLoad += wheelLoad;
			cubeWheel.AddSlipValues(ref forwardSkid, ref sidewaysSkid);
			int level = cubeWheel.Level;
			rpmPerLevel[level - 1] += rpmScale;
			loadPerLevel[level - 1] += wheelLoad;
			if (cubeWheel.GetWheelOnGround())
			{
				_numWheelsOnGround++;
			}
		}
		// The averages divide by every wheel, including null or inactive ones that added nothing,
		// so disabled wheels pull the values down.
		totalRpmScale = Mathf.Clamp(totalRpmScale / _wheels.Length, _clampMin, _clampMax);
		clampedLoad = Mathf.Clamp(clampedLoad, _clampMin, _clampMax);
		forwardSkid = Mathf.Clamp(forwardSkid / _wheels.Length, _clampMin, _clampMax);
		sidewaysSkid = Mathf.Clamp(sidewaysSkid / _wheels.Length, _clampMin, _clampMax);
		// Skid values are smoothed over the last eight updates, roughly two seconds.
		forwardSkid = GetAverage(_forwardSkidHistory, forwardSkid);
		sidewaysSkid = GetAverage(_sidewaysSkidHistory, sidewaysSkid);
		bool higherLevelActive = false;
		// Walks from the highest level down; once a populated level has been seen, every lower
		// level gets BladesOn 1 and levels at or above the highest populated one get 0, each
		// change sent only when the stored state differs.
		for (int levelIndex = _numMotorisedWheelsPerLevel.Length - 1; levelIndex >= 0; levelIndex--)
		{
			if (!higherLevelActive && _lastMotorState[levelIndex])
			{
				EventManager.Instance.SetParameter(_motorSound[levelIndex], "BladesOn", 0f, _audioWheelGO);
				_lastMotorState[levelIndex] = false;
			}
			else if (higherLevelActive && !_lastMotorState[levelIndex])
			{
				EventManager.Instance.SetParameter(_motorSound[levelIndex], "BladesOn", 1f, _audioWheelGO);
				_lastMotorState[levelIndex] = true;
			}
			if (_numMotorisedWheelsPerLevel[levelIndex] > 0)
			{
				// Level RPM is scaled a second time and averaged over that level's wheel count,
				// e.g. one wheel with rpmScale 0.3 gives 0.6.
				float levelRpm = Mathf.Clamp(rpmPerLevel[levelIndex] * WHEEL_RPM_SCALER / _numMotorisedWheelsPerLevel[levelIndex], _clampMin, _clampMax);
				if (lastRpmScale[levelIndex] != levelRpm)
				{
					EventManager.Instance.SetParameter(_motorSound[levelIndex], "RPMScale", levelRpm, _audioWheelGO);
					// A level whose RPM clamps to the minimum is treated as stopped and its sound
					// is halted; it is restarted when RPM rises from that minimum.
					if (levelRpm == _clampMin)
					{
						EventManager.Instance.PostEvent(_motorSound[levelIndex], EventAction.StopSound, null, _audioWheelGO);
					}
					else if (lastRpmScale[levelIndex] == _clampMin)
					{
						EventManager.Instance.PostEvent(_motorSound[levelIndex], EventAction.PlaySound, null, _audioWheelGO);
					}
					lastRpmScale[levelIndex] = levelRpm;
				}
				float levelLoad = Mathf.Clamp(loadPerLevel[levelIndex] / _numMotorisedWheelsPerLevel[levelIndex], _clampMin, _clampMax);
				if (lastLoad[levelIndex] != levelLoad)
				{
					EventManager.Instance.SetParameter(_motorSound[levelIndex], "LoadScale", levelLoad, _audioWheelGO);
					lastLoad[levelIndex] = levelLoad;
				}
				higherLevelActive = true;
			}
		}
		if (_numWheelsOnGround != _lastNumWheelsOnGround)
		{
			// Only an increase in grounded wheels plays an impact; lifting off just updates the
			// stored count.
			if (_numWheelsOnGround > _lastNumWheelsOnGround)
			{
				float impact = 0f;
				if (_wheels[0].GetRB() != null && !_wheels[0].isRemotePlayer)
				{
					// More wheels landing at once hit harder: one wheel gives 0.25, four or more
					// give 1. A 1500 mass gives 0.5 from the mass term, so two wheels landing
					// yield 0.5 × 0.5 = 0.25.
					float impactScale = 0.25f * Mathf.Clamp(_numWheelsOnGround - _lastNumWheelsOnGround, 1f, 4f);
					impact = Mathf.Clamp(1f / MAX_MASS * _wheels[0].GetRB().mass, 0.1f, 0.95f) * impactScale;
					EventManager.Instance.SetParameter(_impactSound, "RPMScale", Mathf.Clamp(totalRpmScale, 0f, 0.95f), _audioWheelGO);
					EventManager.Instance.SetParameter(_impactSound, "Impact", impact, _audioWheelGO);
					EventManager.Instance.PostEvent(_impactSound, EventAction.PlaySound, null, _audioWheelGO);
				}
			}
			_lastNumWheelsOnGround = _numWheelsOnGround;
		}
		if (lastTotalRPMScale != totalRpmScale)
		{
			EventManager.Instance.SetParameter(_wheelSound, "RPMScale", totalRpmScale, _audioWheelGO);
			lastTotalRPMScale = totalRpmScale;
		}
		if (lastWheelspinScale != forwardSkid)
		{
			EventManager.Instance.SetParameter(_wheelSound, "BladeWhine", forwardSkid, _audioWheelGO);
			lastWheelspinScale = forwardSkid;
		}
		if (lastSidewaysSkidScale != sidewaysSkid)
		{
			EventManager.Instance.SetParameter(_wheelSound, "Carving", sidewaysSkid, _audioWheelGO);
			lastSidewaysSkidScale = sidewaysSkid;
		}
	}

	private void OnDisable()
	{
		// Skipped before Start has run, since the sound names and level counts are not set yet.
		if (!_initialized)
		{
			return;
		}
		if (EventManager.Instance == null)
		{
			return;
		}
		if (_isWheelSoundPlaying)
		{
			EventManager.Instance.PostEvent(_wheelSound, EventAction.StopSound, null, _audioWheelGO);
		}
		for (int i = 0; i < _motorSound.Length; i++)
		{
			// Only levels that had wheels in Start have a motor sound to stop; OnEnable mirrors
			// this to restart them.
			if (_numMotorisedWheelsPerLevel[i] > 0)
			{
				EventManager.Instance.PostEvent(_motorSound[i], EventAction.StopSound, null, _audioWheelGO);
			}
		}
	}

	private void OnEnable()
	{
		if (!_initialized)
		{
			return;
		}
		if (EventManager.Instance == null)
		{
			return;
		}
		if (_isWheelSoundPlaying)
		{
			EventManager.Instance.PostEvent(_wheelSound, EventAction.PlaySound, null, _audioWheelGO);
		}
		for (int i = 0; i < _motorSound.Length; i++)
		{
			if (_numMotorisedWheelsPerLevel[i] > 0)
			{
				EventManager.Instance.PostEvent(_motorSound[i], EventAction.PlaySound, null, _audioWheelGO);
			}
		}
	}

	private void SetAudioNames()
	{
		_wheelSound = "MOTOR_WHEEL_Spin_v2";
		_impactSound = "MOTOR_WHEEL_Impact";
		_motorSound[0] = "MOTOR_WHEEL_RedBlade2_v2";
		_motorSound[1] = "MOTOR_WHEEL_RedBlade3_v2";
		_motorSound[2] = "MOTOR_WHEEL_RedBlade4_v2";
		_motorSound[3] = "MOTOR_WHEEL_Speed1_v2";
		_motorSound[4] = "MOTOR_WHEEL_Speed2_v2";
		_motorSound[5] = "MOTOR_WHEEL_Speed3_v2";
	}

	/// <summary>
	/// Keeps a moving window of at most MAX_SKID_HISTORY samples in the given queue and returns
	/// their mean, including the new sample.
	/// </summary>
	private float GetAverage(Queue<float> samples, float newSample)
	{
		samples.Enqueue(newSample);
		if (samples.Count > MAX_SKID_HISTORY)
		{
			samples.Dequeue();
		}
		float sum = 0f;
		foreach (float sample in samples)
		{
			sum += sample;
		}
		return sum / samples.Count;
	}
}
