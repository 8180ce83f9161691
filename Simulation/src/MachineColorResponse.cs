/// <summary>
/// The robot colours to save for a garage slot.
/// </summary>
internal sealed class MachineColorResponse
{
    public MachineColorResponse(uint garageSlot, byte[] colorMap)
    {
        this.garageSlot = garageSlot;
        this.colorMap = colorMap;
    }

    /// <summary>The garage slot.</summary>
    public uint garageSlot;

    /// <summary>The compressed colour map.</summary>
    public byte[] colorMap;
}
