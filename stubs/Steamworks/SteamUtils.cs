// Stand-in for Steamworks.NET's SteamUtils: the app id of the stand-in's app.
namespace Steamworks
{
    public static class SteamUtils
    {
        internal const uint AppId = 480;

        public static AppId_t GetAppID()
        {
            return new AppId_t(AppId);
        }
    }
}
