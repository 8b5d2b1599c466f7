// Stand-in for Steamworks.NET's ids, result codes and callback structs that the game reads.
namespace Steamworks
{
    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }
    }

    public struct CGameID
    {
        private ulong m_GameID;

        // An app's game id is its app id.
        public CGameID(AppId_t nAppID)
        {
            m_GameID = nAppID.m_AppId;
        }

        public static explicit operator ulong(CGameID that)
        {
            return that.m_GameID;
        }
    }

    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultFail = 2,
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public string m_rgchAchievementName;
        public uint m_nCurProgress;
        public uint m_nMaxProgress;
    }

    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }
}
