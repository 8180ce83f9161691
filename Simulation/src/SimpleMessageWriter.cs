/// <summary>
/// Message writer exposing a single unsigned integer write.
/// </summary>
public interface SimpleMessageWriter
{
	void WriteUInt(uint p0);
}
