/*
 * Shows a skill's cooldown as an icon fill and a percent label. ActiveButton toggles the button
 * and tints the icon green when it is usable.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillUI : MonoBehaviour
{
    [SerializeField]
    private Image cooldownIcon;

    [SerializeField]
    private Text cooldownText;

    [SerializeField]
    private Button cooldownButton;

    public void UpdateUI(float percentIcon, float percentText)
    {
        cooldownIcon.fillAmount = percentIcon;
        // percentText is a 0 to 1 fraction, so 0.456 becomes "46%".
        cooldownText.text = (percentText*100).ToString("f0") + "%";
    }

    public void ActiveButton(bool active)
    {
        cooldownButton.interactable = active;
        cooldownIcon.color = active ? Color.green : Color.white;
    }
}
