/*
 * Gives each named sorting layer a fixed integer constant, with DEFAULT set to zero.
 */
namespace k {
    public static class SortingLayers {
        public const int DEFAULT = 0;
        public const int BACKGROUND = -1999864677;
        public const int SHIPS = 1186105905;
        public const int OBSTACLES = -213422115;
        public const int AMMO = -67438675;
        public const int UI = 1195870513;
    }
}
