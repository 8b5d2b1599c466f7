/*
 * Lets the player pick absolute or relative controls once, then starts the level. The Level is
 * cached from the level-creation event, so that event must fire before Start runs. If a choice was
 * already saved, the panel skips straight to the start state.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstControlSelect : MonoBehaviour
{
    public Button relative;

    public Button absolute;

    private Level level;
    private void OnEnable()
    {
        LevelEvents.OnNewLevelCreate += GetLevel;
    }
    private void OnDisable()
    {
        LevelEvents.OnNewLevelCreate -= GetLevel;
    }
    private void GetLevel(Level level)
    {
        this.level = level;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Both paths set the start state and hide this panel, but the buttons only get listeners
        // on the first-run path.
        if (PrefsManager.ControlsSelected)
        {
            level.State = Level.LevelStates.start;
            gameObject.SetActive(false);
        }
        else
        {
            absolute.onClick.AddListener(() =>
            {
                PrefsManager.Control = Controls.Type.Absolute;
                PrefsManager.ControlsSelected = true;
                level.State = Level.LevelStates.start;
                gameObject.SetActive(false);
            });

            relative.onClick.AddListener(() =>
            {
                PrefsManager.Control = Controls.Type.Relative;
                PrefsManager.ControlsSelected = true;
                level.State = Level.LevelStates.start;
                gameObject.SetActive(false);
            });
        }
    }

}
