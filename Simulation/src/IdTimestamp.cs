internal sealed class IdTimestamp
{
	public int id;

	public uint timestamp;

	public IdTimestamp(int id, uint timestamp)
	{
		this.id = id;
		this.timestamp = timestamp;
	}
}
