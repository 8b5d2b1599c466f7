/*
 * Plays a scrambled sci-fi reveal of this Text's content each time it is enabled, if
 * scifishDisplay is on. The text captured at that moment is kept so OnDisable can restore it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class TextStyle : MonoBehaviour
{
    Text txt;
    public bool scifishDisplay = true;
    private Coroutine reveal;
    private string line;

    private void Awake()
    {
        txt = GetComponent<Text>();
    }

    private void OnEnable()
    {
        if (scifishDisplay)
            reveal = StartCoroutine(SciFi(txt, line = txt.text));
    }

    /// <summary>
    /// A reveal cut short puts its text back, so the next one reveals the same text.
    /// </summary>
    private void OnDisable()
    {
        if (reveal == null) return;
        StopCoroutine(reveal);
        txt.text = line;
        reveal = null;
    }

    IEnumerator SciFi(Text textField, string textLine)
    {
        string st = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ./,:;?{}[]";
        // Phase one shows a growing run of random characters, from empty up to one short of the
        // line's length. It adds one step per 0.02 s of unscaled time.
        for (int i = 0; i < textLine.Length; i++)
        {
            string tmpStr = "";
            for (int j = 0; j < i; j++)
            {
                tmpStr += st[Random.Range(0, st.Length)];
            }
            textField.text = tmpStr;
            yield return new WaitForSecondsRealtime(0.02f);
        }

        // Phase two fixes characters from the left, with the first i real at step i. After 30
        // steps the whole line is written, so lines longer than 30 characters snap to finished.
        for (int i = 0; i < 30; i++)
        {
            StringBuilder tmpStr = new StringBuilder(textLine);
            for (int j = i; j < textLine.Length; j++)
            {
                tmpStr[j] = st[Random.Range(0, st.Length)];
            }
            textField.text = tmpStr.ToString();
            yield return new WaitForSecondsRealtime(0.02f);
        }
        textField.text = textLine;
        reveal = null;
    }
}
