// Stand-in for BulletMLLib's GameManager: the game's difficulty as a delegate the game supplies.
using System;

namespace BulletMLLib
{
    public static class GameManager
    {
        public static Func<float> GameDifficulty;
    }
}
