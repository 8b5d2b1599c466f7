/*
 * Coordinates the upgrade windows. After a purchase every window refreshes its info. It also
 * remembers the info button that opened a popup, so closing the popup reselects that button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UpgradeMenuController : MonoBehaviour
{
    [SerializeField]
    private UpgradeWindow[] upgradeWindows;
    private  Button currInfoButton;

    int maxUpgradeCount;
    public void BuyAndRefresh()
    {
        foreach (var item in upgradeWindows)
        {
            item.ShowUpgradeInfo();
        }
    }

    public void ShowPopup(Button button)
    {
        currInfoButton = button;
    }
    public void ClosePopup()
    {
        currInfoButton.Select();
    }
}
