/*
 * Lets the input system's Back action press this button. On each frame the action triggers while
 * the Button is interactable, its onClick listeners are invoked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Button_Back : MonoBehaviour
{
    private Button target;
    private PlayerInputActions inputActions;
   
    void OnEnable()
    {
        inputActions.Enable();
    }

    void OnDisable()
    {
        inputActions.Disable();
    }

    /// <summary>
    /// Awake creates the action set that OnEnable then enables, because Awake runs first.
    /// </summary>
    private void Awake()
    {
        target = GetComponent<Button>();
        inputActions = new PlayerInputActions();
    }
    // Update is called once per frame
    void Update()
    {
        if (target && target.interactable)
        {
           if( inputActions.ShipControll.Back.triggered)
            {
                target.onClick.Invoke();
            }
        }
    }
}
