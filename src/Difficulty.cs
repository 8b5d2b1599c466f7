using UnityEngine;
using BulletMLLib;

/// <summary>
/// Exposes the saved difficulty to GameManager through a delegate.
/// </summary>
public class Difficulty : MonoBehaviour
{
    public float gameDifficulty;
    void Awake()
    {
        gameDifficulty = PrefsManager.Difficulty;
        // The lambda is added and never removed, so each Awake adds another handler to
        // GameDifficulty.
        GameManager.GameDifficulty += () => { return gameDifficulty; };
    }
}
