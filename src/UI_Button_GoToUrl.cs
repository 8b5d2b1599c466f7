using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens the configured URL when the button is clicked.
/// </summary>
public class UI_Button_GoToUrl : MonoBehaviour
{
    public string targetUrl;
    // Start is called before the first frame update
    void Start()
    {
        Button button = GetComponent<Button>();
        button.onClick.AddListener(() =>
        {
            Application.OpenURL(targetUrl);
        });
    }


}
