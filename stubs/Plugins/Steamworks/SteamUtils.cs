// Stand-in for Steamworks.NET: Steam utilities; it keeps where the overlay's notifications go.
namespace Steamworks
{
    public static class SteamUtils
    {
        internal static ENotificationPosition notificationPosition;

        public static void SetOverlayNotificationPosition(ENotificationPosition eNotificationPosition)
        {
            notificationPosition = eNotificationPosition;
        }
    }
}
