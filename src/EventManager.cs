using System;
using UnityEngine;

/// <summary>
/// Static game-wide events (camera, slow motion, score, notices, settings, drops, player health and
/// destroyed objects). Each event has a static method that raises it.
/// </summary>
public static class EventManager
{
    public static event Action<Vector3, float> OnCameraFocus;
    public static event Action<float> OnCameraShakeEvent;
    public static event Action<bool> OnSlowMotionUseEvent;
    public static event Action<int> OnScoreUpdateEvent;
    public static event Action<string> OnNotificationTextUpdate;
    public static event Action<bool> OnSFXstateChange;
    public static event Action<Drop_Control.Drop_TYPES> OnDropPickupEvent;
    public static event Action<float> OnPlayerHealthChangeEvent;
    public static event Action<GameObject, bool> OnObjectDestoyedByPlayer;
    public static event Action<Controls.Type> OnControlsChange;

    public static void FocusCamera(Vector3 targetPosition, float targetCameraSize) => OnCameraFocus?.Invoke(targetPosition, targetCameraSize);

    public static void BeginCameraShake(float duration) => OnCameraShakeEvent?.Invoke(duration);

    /// <summary>
    /// true when slow motion starts, false when it ends.
    /// </summary>
    public static void SlowMotionUse(bool active) => OnSlowMotionUseEvent?.Invoke(active);

    public static void UpdateScore(int score) => OnScoreUpdateEvent?.Invoke(score);

    public static void UpdateNotification(string text) => OnNotificationTextUpdate?.Invoke(text);

    public static void ChangeSFXState(bool on) => OnSFXstateChange?.Invoke(on);

    public static void PickUpDrop(Drop_Control.Drop_TYPES type) => OnDropPickupEvent?.Invoke(type);

    public static void UpdateHealthBar(float health) => OnPlayerHealthChangeEvent?.Invoke(health);

    /// <summary>
    /// byPlayer is false when the object went without the player's doing, e.g. it left the screen.
    /// </summary>
    public static void ObjectDestroyed(GameObject obj, bool byPlayer) => OnObjectDestoyedByPlayer?.Invoke(obj, byPlayer);

    public static void ChangeControls(Controls.Type type) => OnControlsChange?.Invoke(type);
}
