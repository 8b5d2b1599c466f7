/*
 * Freezes or resumes the game when the Steam overlay opens or closes, tracking the level state
 * from LevelEvents. With usePause set and a level under way, it presses the pause button instead
 * of setting Time.timeScale, and it leaves the game paused when the overlay closes.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public class OverlayDetetecter : MonoBehaviour
{
    [SerializeField]
    private Button pauseBtn;
    [SerializeField]
    private bool usePause;
    Level.LevelStates levelState;

    private void OnDisable()
    {
        LevelEvents.OnStateUpdate -= GetLevelState;
    }
    private void OnEnable()
    {
        LevelEvents.OnStateUpdate += GetLevelState;

        if (SteamManager.Initialized)
            m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
        else 
            Debug.LogError("OverlayDetetecter is not Init");
    }

    private void GetLevelState(Level.LevelStates state)
    {
        levelState = state;
    }

    protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;
    private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
    {
        if (usePause)
        {
            // A level counts as running unless its state is still default or start; outside
            // levels, time is simply stopped and restarted.
            bool pause = levelState != default(Level.LevelStates) && levelState != Level.LevelStates.start;
            if (pCallback.m_bActive != 0)
            {
                if (pause)
                {
                    // The button is clicked only while it is active in the hierarchy.
                    if (pauseBtn.gameObject.activeInHierarchy) pauseBtn.onClick.Invoke();   
                }
                else Time.timeScale = 0;

            }
            else
            {
                if (!pause) Time.timeScale = 1;
                else return;
            }
        }
        else
        {
            if (pCallback.m_bActive != 0)
            {
                Time.timeScale = 0;
            }
            else Time.timeScale = 1;
        }
    }
}
