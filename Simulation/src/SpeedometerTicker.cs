/*
 * Samples a rigidbody's centre-of-mass speed at a fixed interval and reports the average of the
 * last SampleCount samples to listeners. Setup registers the ticker with each CubeSpeedometer
 * under the body and adds it to the ticker; when there are none, it does neither. Each Tick
 * follows whether the body's object is active, notifying listeners of changes and resetting the
 * samples on activation. Samples are taken only while the object is active.
 */
using System;
using Svelto.Ticker;
using UnityEngine;

class SpeedometerTicker : ITickable
{
	float elapsed;
	bool isActive;
	DateTime lastSampleTime;
	Vector3 lastPosition;
	Rigidbody body;
	GameObject bodyObject;
	/// <summary>
	/// A ring buffer of SampleCount speeds, written at sampleIndex, which wraps back to zero.
	/// </summary>
	float[] samples;
	int sampleIndex;
	/// <summary>
	/// Both start as empty delegates, so they can be invoked without a null check.
	/// </summary>
	Action<float> speedChanged = delegate { };
	Action<bool> activeChanged = delegate { };

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	void AddSpeedListener(Action<float> listener)
	{
		speedChanged += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	void RemoveSpeedListener (Action<float> listener)
	{
		speedChanged -= listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	void AddActiveListener (Action<bool> listener)
	{
		activeChanged += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	void RemoveActiveListener (Action<bool> listener)
	{
		activeChanged -= listener;
	}

	/// <summary>
	/// Override to average over more samples; the array is sized from this value once in Setup, so
	/// it must not change afterwards.
	/// </summary>
	protected virtual int SampleCount()
	{
		return 1;
	}

	protected virtual float UpdateInterval()
	{
		// Seconds of accumulated tick time between samples; a sample is taken on the first tick
		// that exceeds this value.
		return 0.12f;
	}

	public virtual void Setup(Rigidbody target, ITicker ticker)
	{
		CubeSpeedometer[] componentsInChildren = target.GetComponentsInChildren<CubeSpeedometer>();
		if(componentsInChildren.Length == 0)
		{
			return;
		}

		for(int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].SetSpeedometerManager(this);
		}
		// Samples and body are set only here, so when no speedometer is found, body stays null and
		// Tick does nothing.
		samples = new float[SampleCount()];
		body = target;
		bodyObject = body.gameObject;
		ResetSamples();
		ticker.Add(this);
	}

	public void Subscribe(Action<float> onSpeedChanged, Action<bool> onActiveChanged)
	{
		speedChanged += onSpeedChanged;
		activeChanged += onActiveChanged;
		// The new active listener hears the current state at once rather than waiting for the next
		// change.
		onActiveChanged(isActive);
	}

	public void Unsubscribe(Action<float> onSpeedChanged, Action<bool> onActiveChanged)
	{
		speedChanged -= onSpeedChanged;
		activeChanged -= onActiveChanged;
	}

	public void Tick(float deltaTime)
	{
		if(body != null)
		{
			if(bodyObject.activeInHierarchy != isActive)
			{
				isActive = bodyObject.activeInHierarchy;
				activeChanged(isActive);
				if(isActive)
				{
					// Restarting the baseline on activation keeps movement made while inactive out
					// of the first sample.
					ResetSamples();
				}
			}

			if(isActive)
			{
				elapsed += deltaTime;
				if(elapsed > UpdateInterval())
				{
					Sample();
					elapsed = 0f;
				}
			}
		}
	}

	private void ResetSamples()
	{
		elapsed = 0f;
		lastPosition = body.worldCenterOfMass;
		lastSampleTime = DateTime.UtcNow;
		for(int i = 0; i < SampleCount(); i++)
		{
			samples[i] = 0f;
		}
	}

	private void Sample()
	{
		DateTime utcNow = DateTime.UtcNow;

		Vector3 worldCenterOfMass = body.worldCenterOfMass;
		// Speed is based on wall-clock time between samples, not on accumulated deltaTime. For
		// example, 0.6 units moved over 0.12 s gives 5 units per second.
		double speed = (double)(worldCenterOfMass - lastPosition).magnitude / (utcNow - lastSampleTime).TotalSeconds;
		samples[sampleIndex] = (float)speed;
		sampleIndex = (sampleIndex + 1) % SampleCount();
		float total = 0f;
		for(int i = 0; i < SampleCount(); i++)
		{
			total += samples[i];
		}
		// With the default count of 1, this is simply the latest sample.
		speedChanged(total / SampleCount());
		lastSampleTime = utcNow;
		lastPosition = worldCenterOfMass;
	}
}
