/*
 * Swaps a button-prompt sprite to match the active control scheme. When enabled, it sets the icon
 * from the PlayerInput's current scheme. After that it follows scheme changes reported by the
 * input system until disabled.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem.Users;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class SwitchIconByControllType : MonoBehaviour
{
    public Image sourceImage;
    public Sprite pcIcon;
    public Sprite xboxIcon;
    public Sprite ps4Icon;
    public PlayerInput playerInput;

    private void OnEnable()
    {
        InputUser.onChange += InputUser_onChange;
        UpdateButtonImage(playerInput.currentControlScheme);
    }

    private void OnDisable() =>
        InputUser.onChange -= InputUser_onChange;

    private void InputUser_onChange(InputUser user, InputUserChange change, InputDevice device)
    {
        if (change == InputUserChange.ControlSchemeChanged)
            UpdateButtonImage(user.controlScheme.Value.name);
    }

    private void UpdateButtonImage(string schemeName)
    {
        Debug.Log(schemeName);
        // Scheme names are matched exactly and case-sensitively. Any name other than XBOX or PS4,
        // including PC, gets the PC icon.
        if (schemeName.Equals("PC"))
        {
            sourceImage.sprite = pcIcon;
        }else if (schemeName.Equals("XBOX"))
        {
            sourceImage.sprite = xboxIcon;
        }
        else if (schemeName.Equals("PS4"))
        {
            sourceImage.sprite = ps4Icon;
        }
        else
        {
            sourceImage.sprite = pcIcon;
        }
    }
}
