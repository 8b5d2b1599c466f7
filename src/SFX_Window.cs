/*
 * Toggles the sound-effects preference and shows its on or off sprite, which is read from the
 * stored setting at Start and after each toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class SFX_Window : MonoBehaviour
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
        activeIcon.sprite = PrefsManager.SFX ? active : inactive;
    }

    public void ChangeState()
    {
        PrefsManager.SFX = !PrefsManager.SFX;
        GetCurrentState();
    }
}
