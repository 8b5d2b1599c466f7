/*
 * Handles keyboard input during play for the pause menu, its exit confirmation, its options panel
 * and the level-end buttons, while isInput is set. The static Pause and IsLevelEnd flags choose
 * which of these blocks run. Within the pause state, which inGamePanels entry is active picks the
 * sub-menu. Arrow keys move a wrapping or toggling index and start a colour animation on the new
 * entry, and Return runs that entry's action. The Return actions show and hide entries of
 * inGamePanels, call Pause_Control, or load a scene through a component on the button.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class KeyInputControlInGame : MonoBehaviour
{
    public GameObject[] OptionPanels;

    public GameObject[] inLvlEndButtons;

    public GameObject[] inControlAtStartButtons;

    public Button[] inGameButtons;

    public Button[] inGameExitButtons;
    
    public GameObject[] inGamePanels;

    /// <summary>
    /// The starting index 3 is the resume entry in the pause switch.
    /// </summary>
    public int button = 3;
    public int buttonExit = 1;

    /// <summary>
    /// buttonControlAtStart and inControlAtStartButtons are not read by Update.
    /// </summary>
    public int buttonControlAtStart = 1;

    public int buttonOptions;

    /// <summary>
    /// Only 0 and 1 are used: 1 loads the next level and 0 restarts the current one.
    /// </summary>
    public int buttonLvlEnd;


    public Color selected;
    public Color pressed;
    public Color unSelected;
    public Pause_Control pauseControl;

    private System.Action onHighlightEnd;

    private bool workOneTime = true;

    public bool isInput;

    /// <summary>
    /// These flags are static, so every instance shares them and they can be set without a
    /// reference to this component.
    /// </summary>
    public static bool IsLevelEnd;
    public static bool Pause;

    private void Awake()
    {
    }

    void Update()
    {
        // The EventSystem selection is cleared every frame so that only the indices kept here
        // decide the highlight.
        EventSystem.current.SetSelectedGameObject(null);

        if (isInput)
        {
            // The else below belongs to the inner if, so it runs only while paused and while panel
            // 0 or panel 1 is open.
            if (Pause)
                if (!inGamePanels[1].activeSelf && !inGamePanels[0].activeSelf)
                {
                    int lastIndex = inGameButtons.Length - 1;
                    if (Input.GetKeyDown(KeyCode.LeftArrow)&& workOneTime)
                    {
                        workOneTime = false;
                        inGameButtons[button].GetComponent<isSelected>().Unscale();
                        // Here Left moves to the next index and Right moves to the previous one,
                        // and both wrap. With 4 buttons, Left on index 3 goes to 0.
                        button = button < lastIndex ? button + 1 : 0;
                        // The animation runs as a coroutine on this component, so it stops if this
                        // component is disabled.
                        StartCoroutine(ColorAnimUnscale.Play(inGameButtons[button].GetComponent<Animation>(), "AnimColor", false,
                            onHighlightEnd));
                        inGameButtons[button].image.color = selected;
                    }
                    else if (Input.GetKeyDown(KeyCode.RightArrow)&& workOneTime)
                    {
                        workOneTime = false;
                        inGameButtons[button].GetComponent<isSelected>().Unscale();
                        button = button > 0 ? button - 1 : lastIndex;
                        StartCoroutine(ColorAnimUnscale.Play(inGameButtons[button].GetComponent<Animation>(), "AnimColor", false,
                            onHighlightEnd));
                        inGameButtons[button].image.color = selected;
                    }
                    else if (Input.GetKeyDown(KeyCode.Return)&& workOneTime)
                    {
                        workOneTime = false;
                        // The pause actions are 3 to resume, 2 to restart, 1 to open the exit
                        // confirmation (panel 0) and 0 to open the options (panel 1).
                        switch (button)
                        {
                            case 3:
                                // Resuming hides panel 3 and shows panel 2 before Pause_Control
                                // unpauses.
                                inGamePanels[3].SetActive(false);
                                inGamePanels[2].SetActive(true);
                                pauseControl.Unpause();
                                break;
                            case 2:
                                pauseControl.RestartLevel();
                                break;
                            case 1:
                                inGamePanels[0].SetActive(true);
                                inGamePanels[3].SetActive(false);
                                break;
                            case 0:
                                // Opening options hides panel 4, and the options back entry shows
                                // it again.
                                inGamePanels[4].SetActive(false);
                                inGamePanels[1].SetActive(true);
                                OptionPanels[buttonOptions].GetComponent<Image>().color = selected;
                                break;
                        }
                    }
                    workOneTime = true;
                }
                else
                {
                    // In the exit confirmation, either arrow key switches between its two buttons.
                    if (inGamePanels[0].activeSelf)
                    {
                        if (Input.GetKeyDown(KeyCode.RightArrow)  || Input.GetKeyDown(KeyCode.LeftArrow) )
                        {
                            if (workOneTime)
                            {
                                workOneTime = false;
                                inGameExitButtons[buttonExit].GetComponent<isSelected>().Unscale();
                                // The index toggles between 0 and 1. Any value other than 0
                                // becomes 0.
                                buttonExit = buttonExit == 0 ? 1 : 0;
                                StartCoroutine(ColorAnimUnscale.Play(inGameExitButtons[buttonExit].GetComponent<Animation>(), "AnimColor",
                                   false, onHighlightEnd));
                                inGameExitButtons[buttonExit].image.color = selected;
                            }
                        }else
                        if (Input.GetKeyDown(KeyCode.Return)&& workOneTime)
                        {
                            workOneTime = false;
                            // Button 1 cancels and returns to panel 3, and button 0 leaves for the
                            // main menu through the component on exit button 0.
                            if (buttonExit == 1)
                            {
                                inGamePanels[0].SetActive(false);
                                inGamePanels[3].SetActive(true);
                            }
                            else
                            {
                                inGameExitButtons[0].GetComponent<UI_Button_LoadMainMenu>().LoadMenu();
                            }
                        }
                        workOneTime = true;
                    }
                    else
                    {
                        if (inGamePanels[1].activeSelf)
                        {
                            int lastIndex = OptionPanels.Length - 1;
                            if (Input.GetKeyDown(KeyCode.RightArrow)&& workOneTime)
                            {
                                workOneTime = false;
                                OptionPanels[buttonOptions].GetComponent<isSelected>().Unscale();
                                buttonOptions = buttonOptions < lastIndex ? buttonOptions + 1 : 0;
                                StartCoroutine(ColorAnimUnscale.Play(OptionPanels[buttonOptions].GetComponent<Animation>(), "AnimColor",
                                    false, onHighlightEnd));
                                OptionPanels[buttonOptions].GetComponent<Image>().color = selected;
                            }
                            else if (Input.GetKeyDown(KeyCode.LeftArrow)&& workOneTime)
                            {
                                workOneTime = false;
                                OptionPanels[buttonOptions].GetComponent<isSelected>().Unscale();
                                buttonOptions = buttonOptions > 0 ? buttonOptions - 1 : lastIndex;
                                StartCoroutine(ColorAnimUnscale.Play(OptionPanels[buttonOptions].GetComponent<Animation>(), "AnimColor",
                                    false, onHighlightEnd));
                                OptionPanels[buttonOptions].GetComponent<Image>().color = selected;
                            }
                            else if (Input.GetKeyDown(KeyCode.Return)&& workOneTime)
                            {
                                workOneTime = false;
                                // Options 0 and 1 switch music and sound effects through their
                                // window components, and option 2 goes back.
                                switch (buttonOptions)
                                {
                                    case 0:
                                        OptionPanels[buttonOptions].GetComponent<OST_Window>().ChangeState();
                                        break;
                                    case 1:
                                        OptionPanels[buttonOptions].GetComponent<SFX_Window>().ChangeState();
                                        break;
                                    case 2:
                                        workOneTime = false;
                                        inGamePanels[4].SetActive(true);
                                        inGamePanels[1].SetActive(false);
                                        break;
                                }
                            }
                            workOneTime = true;
                        }
                    }
                }

            // The level-end buttons are handled apart from the pause block, so they take input
            // whether or not Pause is set.
            if (IsLevelEnd)
            {
                if (Input.GetKeyDown(KeyCode.RightArrow)  || Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    if (workOneTime)
                    {
                        workOneTime = false;
                        inLvlEndButtons[buttonLvlEnd].GetComponent<isSelected>().Unscale();
                        // This is a toggle, not a wrap. Any value other than 1 becomes 1.
                        buttonLvlEnd = buttonLvlEnd == 1 ? 0 : 1;
                        StartCoroutine(ColorAnimUnscale.Play(inLvlEndButtons[buttonLvlEnd].GetComponent<Animation>(), "AnimColor",
                            false, onHighlightEnd));
                        inLvlEndButtons[buttonLvlEnd].GetComponent<Image>().color = selected;
                    }
                }else
                if (Input.GetKeyDown(KeyCode.Return)&& workOneTime)
                {
                    workOneTime = false;
                    if (buttonLvlEnd == 1)
                    {
                        inLvlEndButtons[buttonLvlEnd].GetComponent<LoadLevel>().LoadLvl();
                    }
                    else
                    {
                        pauseControl.RestartLevel();
                    }

                    // Clearing the flag after the first Return stops a second load or restart from
                    // the same level-end screen.
                    IsLevelEnd = false;
                }

                workOneTime = true;
            }
        }
    }
}
