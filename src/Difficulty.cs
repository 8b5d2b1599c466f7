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
        // The lambda replaces the one of an earlier scene, so no handler piles up.
        GameManager.GameDifficulty = () => { return gameDifficulty; };
    }
}
