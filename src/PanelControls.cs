/*
 * Settings panel for the control scheme. The absolute and relative buttons store their choice and
 * recolour the labels, so the selected label is white and the other grey. ChangeState flips
 * between the two types for a single toggle control.
 */
using UnityEngine;
using UnityEngine.UI;
using static Controls;

public class PanelControls : MonoBehaviour
{
    public UnityEngine.UI.Button relative;
    public UnityEngine.UI.Text relativeText;
    public UnityEngine.UI.Button absolute;
    public UnityEngine.UI.Text absoluteText;
    // Start is called before the first frame update
    void Start()
    {
        GetCurrentState();
        absolute.onClick.AddListener(() =>
        {
            PrefsManager.Control = Type.Absolute;
            GetCurrentState();
        });

        relative.onClick.AddListener(() =>
        {
            PrefsManager.Control = Type.Relative;
            GetCurrentState();
        });
    }
    private void GetCurrentState()
    {
        // These are two separate checks rather than an if/else, so a stored value that is neither
        // type leaves both label colours untouched.
        if (PrefsManager.Control == Type.Relative)
        {
            relativeText.color = new Color(1, 1, 1);
            absoluteText.color = new Color(0.5f,0.5f,0.5f);
        }  
        if (PrefsManager.Control == Type.Absolute)
        {
            relativeText.color = new Color(0.5f, 0.5f, 0.5f);
            absoluteText.color = new Color(1, 1, 1);
        }
    }

    public void ChangeState()
    {
        PrefsManager.Control = PrefsManager.Control == Type.Relative ? Type.Absolute : Type.Relative;
        GetCurrentState();
    }
}
