/*
 * Simulates a click on this GameObject's pointer-click handlers when the app loses focus or the
 * Back action triggers, so both act like tapping it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_PauseButton : MonoBehaviour
{
    private Level.LevelStates levelState;
    private PlayerInputActions inputActions;

    private void Awake()
    {
        inputActions = new PlayerInputActions();
    }

    private void OnEnable()
    {
        LevelEvents.OnStateUpdate += GetLevelState;
        inputActions.Enable();
    }
    private void OnDisable()
    {
        LevelEvents.OnStateUpdate -= GetLevelState;
        inputActions.Disable();
    }

    private void GetLevelState(Level.LevelStates levelState)
    {
        this.levelState = levelState;
    }

    private void OnApplicationFocus(bool focusStatus)
    {
        // Only losing focus sends a click, so regaining focus and returning to the app does not
        // click again.
        if (!focusStatus)
        {
            ExecuteEvents.Execute(gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }
    }

    private void Update()
    {
        if (inputActions.ShipControll.Back.triggered)
        {
            ExecuteEvents.Execute(gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }
    }


}
