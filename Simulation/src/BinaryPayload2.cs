/// <summary>
/// Base payload holding an integer Value; Serialize returns a new one-byte array, Deserialize
/// ignores its input, and subclasses may override both.
/// </summary>
class BinaryPayload2
{
    public int Value;

    public BinaryPayload2()
    {
    }

    public BinaryPayload2(byte[] serializedResponse)
    {
        Deserialize(serializedResponse);
    }

    public virtual byte[] Serialize()
    {
        byte[] serializedParameters = new byte[1];

        return serializedParameters;
    }

    public virtual void Deserialize(byte[] serializedResponse)
    {}
}
