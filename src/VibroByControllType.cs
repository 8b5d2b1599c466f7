/*
 * Each frame, hides the vibration option while the current control scheme is PC and shows it for
 * any other scheme.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class VibroByControllType : MonoBehaviour
{
    [SerializeField]
    PlayerInput playerInput;
    [SerializeField]
    GameObject vibro;

    private void Update()
    {
        if (playerInput.currentControlScheme == "PC")
        {
            vibro.SetActive(false);
        }
        else
        {
            vibro.SetActive(true);
        }
    }

}
