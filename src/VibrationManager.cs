using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Rumbles the current gamepad while vibration is on in the settings. Without a gamepad nothing
/// happens.
/// </summary>
public class VibrationManager : MonoBehaviour
{
    public static VibrationManager Instance;

    public float lowFrequency = 0.5f;
    public float highFrequency = 0.5f;
    public float singleVibroTime = 0.2f;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDisable()
    {
        Gamepad.current?.ResetHaptics();
    }

    public void SingleVibro()
    {
        VidroByTime(singleVibroTime);
    }

    /// <summary>
    /// A new call replaces a rumble still running. Real time is used, so it also ends while paused.
    /// </summary>
    public void VidroByTime(float seconds)
    {
        if (!PrefsManager.Vibration || Gamepad.current == null)
            return;
        StopAllCoroutines();
        StartCoroutine(Vibrate(Gamepad.current, seconds));
    }

    private IEnumerator Vibrate(Gamepad gamepad, float seconds)
    {
        gamepad.SetMotorSpeeds(lowFrequency, highFrequency);
        yield return new WaitForSecondsRealtime(seconds);
        gamepad.ResetHaptics();
    }
}
