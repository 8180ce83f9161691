/// <summary>
/// A garage slot the server has just added: its slot number, name and unique id.
/// </summary>
internal sealed class GameConstant
{
    public uint tierLevel;
    public string key;
    public UniqueSlotIdentifier uniqueSlotID;
}
