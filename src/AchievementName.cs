/// <summary>
/// Steam achievement API names, in the order of GameAchievements.m_Achievements.
/// </summary>
public enum AchievementName
{
    Kill_FIRST_BOSS,
    STOP_TIME_BOSS,
    WIN_10_LEVELS,
    WIN_50_LEVELS,
    WIN_100_LEVELS,
    ARMOR_TO_MAX,
    DEFENFERS_TO_MAX,
    DRONS_TO_MAX,
    MAINGUN_TO_MAX,
    SHOCKWAVE_TO_MAX,
    STOPTIME_TO_MAX,
    FIRST_UPGRADE,
    NUKE_10,
    GET_1000_COIN,
    GET_10000_COIN,
    GET_50000_COIN,
    KILL_1000_ENEMY,
    KILL_5000_ENEMY,
    KILL_10000_ENEMY,
    THREX
}
