/*
 * Runs a level's intro and ending effects from level events. When the state becomes start, it
 * reveals a localised mission line with a scrambled-text effect. It then removes the cinematic
 * lines, hides the text and, a second later, moves the level to the waves state. When a level
 * finishes, it shows the cinematic lines again after 1.5 s.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UI_Intro : MonoBehaviour
{
    private Level level;
    public Animator panel_CinematicEffect;
    public Text text_IntroText;

    private void OnEnable()
    {
        LevelEvents.OnLevelFinish += LevelFinish;
        LevelEvents.OnNewLevelCreate += GetLevel;
        LevelEvents.OnStateUpdate += CheckLevelState;
    }

    private void OnDisable()
    {
        LevelEvents.OnLevelFinish -= LevelFinish;
        LevelEvents.OnNewLevelCreate -= GetLevel;
        LevelEvents.OnStateUpdate -= CheckLevelState;
    }

    /// <summary>
    /// Forces absolute controls; FirstControlSelect starts the level.
    /// </summary>
    private void Start()
    {
        PrefsManager.Control = Controls.Type.Absolute;
    }

    private void LevelFinish(bool outcome)
    {
        StartCoroutine(Delay(1.5f));
    }

    private IEnumerator Delay(float delay)
    {
        yield return new WaitForSeconds(delay);
        panel_CinematicEffect.SetTrigger("ShowLines");
        yield break;
    }

    private void GetLevel(Level level)
    {
        this.level = level;
    }

    private void CheckLevelState(Level.LevelStates state)
    {
        if (state == Level.LevelStates.start)
        {
            // With Difficulty at 0.07, the line is the Mission string, then ".7.", then the Start
            // string.
            StartCoroutine(DelayedText(Localisation.GetString("Mission") +
            "." + Mathf.RoundToInt(PrefsManager.Difficulty * 100f) +
            "." + Localisation.GetString("Start")));
        }
    }

    private IEnumerator DelayedText(string textLine)
    {
        // One wait object is reused for every step of both phases, each lasting 0.03 s of unscaled
        // time.
        WaitForSecondsRealtime wfsr = new WaitForSecondsRealtime(0.03f);
        string st = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ./,:;?{}[]";

        for (int i = 0; i < textLine.Length; i++)
        {
            string tmpStr = "";
            for (int j = 0; j < i; j++)
            {
                tmpStr += st[Random.Range(0, st.Length)];
            }
            text_IntroText.text = tmpStr;
            yield return wfsr;
        }

        // Fixes the line from the left, with the first i characters real at step i, for 30 steps.
        for (int i = 0; i < 30; i++)
        {
            StringBuilder tmpStr = new StringBuilder(textLine);
            for (int j = i; j < textLine.Length; j++)
            {
                tmpStr[j] = st[Random.Range(0, st.Length)];
            }
            text_IntroText.text = tmpStr.ToString();
            yield return wfsr;
        }
        text_IntroText.text = textLine;
        yield return new WaitForSeconds(0.5f);
        panel_CinematicEffect.SetTrigger("RemoveLines");
        text_IntroText.gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);
        // level comes from the level-creation event, which must have fired before this point.
        level.State = Level.LevelStates.waves;
    }
}
