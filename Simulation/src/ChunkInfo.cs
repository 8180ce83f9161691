/// <summary>
/// Holds a chunk's id, Byte3 position, level and active flag.
/// </summary>
internal struct ChunkInfo
{
	public int Id;
	public Byte3 Position;
	public int Level;
	public bool IsActive;
}
