/*
 * Moves a value toward a target with a gain-limited proportional step whose rate is capped, and
 * reports when that value has settled.
 */
using UnityEngine;

internal sealed class RateLimitedFilter
{
	private float maxGain;

	private float limit;

	private float lastOutput;

	public RateLimitedFilter(float gain, float rateLimit)
	{
		maxGain = gain;
		limit = rateLimit;
	}

	public void SetLimit(float rateLimit)
	{
		limit = rateLimit;
	}

	public void ResetOutput()
	{
		lastOutput = 0f;
	}

	/// <summary>
	/// With maxGain 10, limit 2 and deltaTime 0.02, moving from 0 toward 1 gives a raw rate of 10.
	/// That rate is capped to 2 and then eased from lastOutput 0 to 0.4, so the result is 0.008.
	/// </summary>
	public bool StepTowards(float deltaTime, float current, float target, out float result)
	{
		bool settled = false;
		float error = current - target;
		float gain = Mathf.Min(1f / deltaTime, maxGain);
		float rate = (0f - error) * gain;
		if (Mathf.Abs(rate) > limit)
		{
			rate = limit * Mathf.Abs(rate) / rate;
			float rateChange = (0f - (lastOutput - rate)) * gain;
			rate = rateChange * deltaTime + lastOutput;
		}
		else if (Mathf.Abs(rate) < 0.25f * limit && Mathf.Abs(rate - lastOutput) / deltaTime < 0.18f)
		{
			settled = true;
		}
		result = current + rate * deltaTime;
		lastOutput = rate;
		return settled;
	}
}
