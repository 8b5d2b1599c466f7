/*
 * Keeps a running total of score events and shows it as a seven-digit number in this object's
 * Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score_Tracker : MonoBehaviour
{

    private int totalScore;
    private Text textField;

    private void Start()
    {
        textField = GetComponent<Text>();
    }

    private void OnEnable()
    {
        EventManager.OnScoreUpdateEvent += UpdateScore;
    }

    private void OnDisable()
    {
        EventManager.OnScoreUpdateEvent -= UpdateScore;
    }

    private void UpdateScore(int argScore)
    {
        totalScore += argScore;
        // The "0000000" format pads with zeros, so a total of 450 shows as 0000450.
        textField.text = totalScore.ToString("0000000");
    }
}
