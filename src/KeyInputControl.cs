/*
 * Drives the hangar menu from the keyboard while useInputSys is set. Each frame it works out which
 * panel is open (profile, upgrade, settings, or none, which means the main button row) and reads
 * the arrow keys and Return for that panel only. Arrows move a wrapping index into that panel's
 * array and highlight the new entry. Return either runs the entry's action or closes the panel;
 * closing shows panelMenu again and sends the camera back through the HangarFocus on backProfile.
 * The workOneTime flag stops a single Return press from being handled by two panels in the same
 * frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class KeyInputControl : MonoBehaviour
{
    public GameObject[] OptionPanels;

    public Image[] UpgradeButtons;

    public Button[] menuButtons;

    /// <summary>
    /// The starting index 3 is the entry that the Return switch below treats as launching the ship.
    /// </summary>
    public int button = 3;

    /// <summary>
    /// Index 0 in the settings list acts as the back entry.
    /// </summary>
    public int buttonOptions;

    /// <summary>
    /// The starting index 4 is the entry that the upgrade panel treats as back.
    /// </summary>
    public int buttonUpgrade = 4;

    public int buttonExit = 1;


    public Color selected;
    public Color pressed;
    public Color unSelected;
    public Color unSelectedOR;

    private float totalDuration = 100f;

    private float timePassed;

    private Color currentValue;

    /// <summary>
    /// This flag is cleared while a key is being handled and set again at the end of each panel
    /// block.
    /// </summary>
    private bool workOneTime = true;

    public GameObject panelMenu;
    public GameObject panelSettings;
    public GameObject paneUpgrade;
    public GameObject panelProfile;

    public GameObject backProfile;

    public bool useInputSys;

    private Image backProfileImage;
    
    private HangarFocus backProfileHangarFocus;

    private void Awake()
    {
        // These components are read once here and are then used each time a panel closes to move
        // the camera back.
        backProfileImage = backProfile.GetComponent<Image>();
        backProfileHangarFocus = backProfile.GetComponent<HangarFocus>();
    }
    
    void Update()
    {
        // The EventSystem's selection is cleared every frame, whether or not keyboard input is on.
        EventSystem.current.SetSelectedGameObject(null);
        if (useInputSys)
        {
            if (panelProfile.activeInHierarchy)
            {
                backProfileImage.color = selected;
                // Closing the profile here makes the main-row block below run in the same frame.
                // workOneTime is false, so that block ignores this Return press instead of also
                // opening a menu entry.
                if (Input.GetKeyDown(KeyCode.Return)&& workOneTime)
                {
                    workOneTime = false;
                    panelProfile.SetActive(false);
                    panelMenu.SetActive(true);
                    
                    // Every close path sets the same target, with position (0, 0, -100) and camera
                    // size 2, before it starts the focus.
                    backProfileHangarFocus.targetPosition = new Vector3(0,0,-100);
                    backProfileHangarFocus.targetCameraSize = 2;
                    backProfileHangarFocus.StartCameraFocusEvent();
                }
            }
            // The main button row takes input only when none of the three panels is open.
            if (!panelSettings.activeSelf&&!paneUpgrade.activeSelf&&!panelProfile.activeSelf)
            {
                int lastIndex = menuButtons.Length - 1;
                if (Input.GetKeyDown(KeyCode.RightArrow)&& workOneTime)
                {
                    workOneTime = false;
                    menuButtons[button].GetComponent<isSelected>().Unscale();
                    // The index wraps: with 4 buttons, Right on index 3 goes to 0, and Left on
                    // index 0 goes to 3.
                    button = button < lastIndex ? button + 1 : 0;
                    menuButtons[button].GetComponent<Animation>().Play();
                    menuButtons[button].image.color = selected;


                }
                else if (Input.GetKeyDown(KeyCode.LeftArrow)&& workOneTime)
                {
                    workOneTime = false;
                    menuButtons[button].GetComponent<isSelected>().Unscale();
                    button = button > 0 ? button - 1 : lastIndex;
                    menuButtons[button].GetComponent<Animation>().Play();
                    menuButtons[button].image.color = selected;
                }
                else if (Input.GetKeyDown(KeyCode.Return)&& workOneTime)
                {
                    workOneTime = false;
                    // The four cases are 3 to launch, 2 for the profile, 1 for upgrades and 0 for
                    // settings. The upgrade and settings cases highlight the entry that was last
                    // chosen in that panel.
                    switch (button)
                    {
                        case 3:
                            MenuEvents.LaunchShip();
                            break;
                        case 2:
                            menuButtons[button].GetComponent<HangarFocus>().StartCameraFocusEvent();
                            panelProfile.SetActive(true);
                            break;
                        case 1:
                            menuButtons[button].GetComponent<HangarFocus>().StartCameraFocusEvent();
                            paneUpgrade.SetActive(true);
                            UpgradeButtons[buttonUpgrade].color = selected;
                            break;
                        case 0:
                            menuButtons[button].GetComponent<HangarFocus>().StartCameraFocusEvent();
                            OptionPanels[buttonOptions].GetComponent<Image>().color = selected;
                            panelSettings.SetActive(true);
                            break;
                    }
                    // panelMenu is hidden after any Return, even when button holds a value that no
                    // case matches.
                    panelMenu.SetActive(false);
                }
                // The flag is set again here so the next frame can take a new key press.
                workOneTime = true;
            }
            else
            {
                if (paneUpgrade.activeSelf)
                {
                    int lastIndex = UpgradeButtons.Length - 1;
                    // selectedUpgrade is the parent of the highlighted upgrade image and is recomputed
                    // after each move, so Return acts on the entry that is highlighted now.
                    var selectedUpgrade = UpgradeButtons[buttonUpgrade].transform.parent.gameObject;

                    // selectedUpgrade was read before this move, and the lines below update it to
                    // the newly highlighted entry.
                    if (Input.GetKeyDown(KeyCode.RightArrow)&& workOneTime)
                    {
                        workOneTime = false;
                        UpgradeButtons[buttonUpgrade].color = unSelected;
                        buttonUpgrade = buttonUpgrade < lastIndex ? buttonUpgrade + 1 : 0;
                        // Entry 4, the back entry, is shown in the selected color, and every other
                        // entry is shown in green.
                        UpgradeButtons[buttonUpgrade].color = buttonUpgrade == 4 ? selected : Color.green;
                        selectedUpgrade = UpgradeButtons[buttonUpgrade].transform.parent.gameObject;

                    }
                    else if (Input.GetKeyDown(KeyCode.LeftArrow)&& workOneTime)
                    {
                        workOneTime = false;
                        UpgradeButtons[buttonUpgrade].color = unSelected;
                        buttonUpgrade = buttonUpgrade > 0 ? buttonUpgrade - 1 : lastIndex;
                        UpgradeButtons[buttonUpgrade].color = buttonUpgrade == 4 ? selected : Color.green;
                        selectedUpgrade = UpgradeButtons[buttonUpgrade].transform.parent.gameObject;
                    }

                    else if (Input.GetKeyDown(KeyCode.Return)&& buttonUpgrade == 4 && workOneTime)
                    {
                        // Return on entry 4 closes the upgrade panel and moves the camera back
                        // instead of buying an upgrade.
                        workOneTime = false;
                        
                        backProfileHangarFocus.targetPosition = new Vector3(0,0,-100);
                        backProfileHangarFocus.targetCameraSize = 2;
                        backProfileHangarFocus.StartCameraFocusEvent();
                        paneUpgrade.SetActive(false);
                        panelMenu.SetActive(true);
                    }
                  else if (Input.GetKeyDown(KeyCode.Return) && workOneTime)
                    {
                        workOneTime = false;
                        // The purchase goes to the UpgradeWindow on the parent of the highlighted
                        // image, not on the image itself.
                        selectedUpgrade.GetComponent<UpgradeWindow>().UpgradeSelectedType();
                    }
                    
                    workOneTime = true;
                }
                else if (panelSettings.activeSelf)
                {
                    int lastIndex = OptionPanels.Length - 1;
                    if (Input.GetKeyDown(KeyCode.RightArrow)&& workOneTime)
                    {
                        workOneTime = false;
                        OptionPanels[buttonOptions].GetComponent<isSelected>().Unscale();
                        buttonOptions = buttonOptions < lastIndex ? buttonOptions + 1 : 0;
                        OptionPanels[buttonOptions].GetComponent<Animation>().Play();
                        OptionPanels[buttonOptions].GetComponent<Image>().color = selected;
                    }
                    else if (Input.GetKeyDown(KeyCode.LeftArrow)&& workOneTime)
                    {
                        workOneTime = false;
                        OptionPanels[buttonOptions].GetComponent<isSelected>().Unscale();
                        buttonOptions = buttonOptions > 0 ? buttonOptions - 1 : lastIndex;
                        OptionPanels[buttonOptions].GetComponent<Animation>().Play();
                        OptionPanels[buttonOptions].GetComponent<Image>().color = selected;
                    }
                    else if (Input.GetKeyDown(KeyCode.Return) && buttonOptions == 0 && workOneTime)
                    {
                        // Return on option 0 closes settings the same way as the upgrade back
                        // entry does.
                        workOneTime = false;

                        backProfileHangarFocus.targetPosition = new Vector3(0,0,-100);
                        backProfileHangarFocus.targetCameraSize = 2;
                        backProfileHangarFocus.StartCameraFocusEvent();
                        panelSettings.SetActive(false);
                        panelMenu.SetActive(true);
                    }else
                    if (Input.GetKeyDown(KeyCode.Return)&& workOneTime)
                    {
                        workOneTime = false;
                        // Each option panel carries one of these three components. Each call runs
                        // only if GetComponent found that component on the panel.
                        OptionPanels[buttonOptions].GetComponent<OST_Window>()?.ChangeState();
                        OptionPanels[buttonOptions].GetComponent<SFX_Window>()?.ChangeState();
                        OptionPanels[buttonOptions].GetComponent<ProfileWIndow>()?.ResetProgres();
                    }
                    workOneTime = true;
                }
            }
        }
    }
}
