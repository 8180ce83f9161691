// Stand-in for Steamworks.NET: the overlay's web page. With Steam running the overlay opens and
// closes again at once: nothing is bought through it, so a purchase there stays unpaid.
namespace Steamworks
{
    public static class SteamFriends
    {
        public static void ActivateGameOverlayToWebPage(string pchURL)
        {
            if (!SteamAPI.initialized)
            {
                return;
            }
            SteamAPI.Post(new GameOverlayActivated_t { m_bActive = 1 });
            SteamAPI.Post(new GameOverlayActivated_t { m_bActive = 0 });
        }
    }
}
