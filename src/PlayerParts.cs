/*
 * While enabled, listens for level state changes and starts a 3.5 camera shake whenever the level
 * enters the spawn state.
 */
using UnityEngine;

public class PlayerParts : MonoBehaviour
{
    private void OnEnable()
    {
        LevelEvents.OnStateUpdate += ChangeBehavior;
    }

    private void OnDisable()
    {
        LevelEvents.OnStateUpdate -= ChangeBehavior;
    }

    private void ChangeBehavior (Level.LevelStates state)
    {
        if (state == Level.LevelStates.spawn)
        {
            EventManager.BeginCameraShake(3.5f);
        }
    }
}
