// Stand-in for Steamworks.NET's SteamFriends: the overlay, opened and (stand-in member) closed.
namespace Steamworks
{
    public static class SteamFriends
    {
        public static void ActivateGameOverlay(string pchDialog = "")
        {
            SteamAPI.Queue(new GameOverlayActivated_t { m_bActive = 1 });
        }

        // Stand-in only: the player closes the overlay.
        public static void CloseGameOverlay()
        {
            SteamAPI.Queue(new GameOverlayActivated_t { m_bActive = 0 });
        }
    }
}
