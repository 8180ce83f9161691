/// <summary>
/// Keeps a fixed-size ring of differences between successive samples and averages them. The first
/// sample is stored as its difference from zero. GetAverage divides by the full size, so unwritten
/// slots count as zero until IsFull: size 4 with samples 10 and 12 holds 10, 2, 0, 0 and averages
/// 3. Size zero makes AddSample throw.
/// </summary>
internal sealed class RollingAverage
{
    private float[] samples;
    private float lastValue;
    private int writeIndex;
    private int sampleCount;

    public RollingAverage(int size)
    {
        samples = new float[size];
    }

    public void AddSample(float value)
    {
        samples[writeIndex] = value - lastValue;
        lastValue = value;
        if (sampleCount < samples.Length)
            sampleCount++;
        if (++writeIndex == samples.Length)
            writeIndex = 0;
    }

    public bool IsFull()
    {
        return sampleCount == samples.Length;
    }

    public float GetAverage()
    {
        float sum = 0f;
        for (int i = 0; i < samples.Length; i++)
            sum += samples[i];
        return sum / samples.Length;
    }
}
