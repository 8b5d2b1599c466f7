using UnityEngine;

/// <summary>
/// The score an enemy or obstacle is worth when destroyed.
/// </summary>
public class Score : MonoBehaviour
{
    public int score;

    public void StartScoreUpdateEvent()
    {
        EventManager.UpdateScore(score);
    }
}
