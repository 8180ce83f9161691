// Stand-in for Steamworks.NET: the corner of the screen the overlay notifies in.
namespace Steamworks
{
    public enum ENotificationPosition
    {
        k_EPositionTopLeft = 0
    }
}
