/// <summary>
/// Holds a client's name, owning StampedMessage, level and active flag.
/// </summary>
internal struct ClientInfo
{
	public string Name;
	public StampedMessage Owner;
	public int Level;
	public bool IsActive;
}
