internal sealed class AudioBufferData
{
	private float[] _samples;
	private float[] _secondarySamples;
	private int _channelIndex;
	private int _channelCount;
	private float _volume;

	public AudioBufferData(float[] samples, float[] secondarySamples, int channelIndex, int channelCount, float volume)
	{
		SetSamples(samples);
		SetSecondarySamples(secondarySamples);
		SetChannelIndex(channelIndex);
		SetChannelCount(channelCount);
		SetVolume(volume);
	}

	public float[] GetSamples()
	{
		return _samples;
	}

	private void SetSamples(float[] samples)
	{
		_samples = samples;
	}

	public float[] GetSecondarySamples()
	{
		return _secondarySamples;
	}

	private void SetSecondarySamples(float[] samples)
	{
		_secondarySamples = samples;
	}

	public int GetChannelIndex()
	{
		return _channelIndex;
	}

	private void SetChannelIndex(int channelIndex)
	{
		_channelIndex = channelIndex;
	}

	public int GetChannelCount()
	{
		return _channelCount;
	}

	private void SetChannelCount(int channelCount)
	{
		_channelCount = channelCount;
	}

	public float GetVolume()
	{
		return _volume;
	}

	private void SetVolume(float volume)
	{
		_volume = volume;
	}
}
