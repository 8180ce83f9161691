/// <summary>
/// Message reader exposing a single unsigned integer read.
/// </summary>
public interface SimpleMessageReader
{
	uint ReadUInt();
}
