/*
 * Toggles the vibration preference and shows its on or off sprite, which is read from the stored
 * setting at Start and after each toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class VibrationWindow : MonoBehaviour
{
    [SerializeField]
    private Image activeIcon;

    [SerializeField]
    private Sprite active;

    [SerializeField]
    private Sprite inactive;

    void Start()
    {
        GetCurrentState();
    }

    private void GetCurrentState()
    {
        activeIcon.sprite = PrefsManager.Vibration ? active : inactive;
    }

    public void ChangeState()
    {
        PrefsManager.Vibration = !PrefsManager.Vibration;
        GetCurrentState();
    }
}
