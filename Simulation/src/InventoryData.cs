/// <summary>
/// The server's answer to a frame ping: its current frame and the frames since the client's last
/// ping.
/// </summary>
internal sealed class InventoryData
{
    public int CurrentClientFrame;

    public int NumberOfFramesSinceLastClientPing;
}
