/*
 * Fills the skill info popup with an icon and a localised name and description, and makes the back
 * button non-interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillPopup : MonoBehaviour
{
    [SerializeField]
    private Text skillName;

    [SerializeField]
    private Text description;

    [SerializeField]
    private Image icon;

    [SerializeField]
    private Button buttonBack;

    public void Open(Sprite iconSpr, string _name, string descr)
    {
        buttonBack.interactable = false;
        icon.sprite = iconSpr;
        this.skillName.text = Localisation.GetString(_name);
        this.description.text = Localisation.GetString(descr);
    }
}
