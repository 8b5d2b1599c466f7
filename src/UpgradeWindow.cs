/*
 * Shows one upgrade's level, price and availability on its button, and buys the next level on
 * click. A successful purchase plays a sound, refreshes every window through the menu controller
 * and updates the coin display. A purchase the player cannot afford raises the no-money event
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeWindow : MonoBehaviour
{
    [SerializeField]
    private UpgradeMenuController upgradeMenuController;
    [SerializeField]
    private SkillPopup skillPopup;
    [SerializeField]
    private UpgradeSO upgrade;
    [SerializeField]
    private Sprite upgradeAvailble;
    public Text upgradeLevelText;
    public Text upgradePriceText;
    public Button upgradeButton;
    private AudioSource source;
    private Image upgradeImg;
    private Sprite upgradeNormalImg;

    private void Awake()
    {
        source = GetComponent<AudioSource>();
        upgradeImg = upgradeButton.GetComponent<Image>();
        // The button's starting sprite is kept as the normal look, restored when the upgrade
        // cannot be bought or is maxed.
        upgradeNormalImg = upgradeImg.sprite;
    }

    private void Start()
    {
        upgradeButton.onClick.AddListener(() =>
        {
            UpgradeSelectedType();
        });
    }

    private void OnEnable()
    {
        ShowUpgradeInfo();
    }

    public void ShowUpgradeInfo()
    {
        upgrade.Init();

        // Below max, the level and price are refreshed, and the highlight sprite shows only when
        // CanUpgrade passes.
        if (upgrade.currentLevel < upgrade.maxLevel)
        {
            upgradeLevelText.text = Localisation.GetString("Level") +":"+ upgrade.CurrentUpgradeLevel.ToString();
            upgradePriceText.text = "¢" + upgrade.UpgradePrice.ToString();
            if (upgrade.CanUpgrade())
            {
                upgradeImg.sprite = upgradeAvailble;
            }
            else
            {
               upgradeImg.sprite = upgradeNormalImg;
            }
        }
        
        // This branch runs once. After it disables the button, the interactable check skips it on
        // later refreshes, so the MAX text stays in place.
        if(upgrade.currentLevel == upgrade.maxLevel && upgradeButton.interactable == true)
        {
            upgradeLevelText.text = Localisation.GetString("Level")+": " + Localisation.GetString("MAX");
            upgradePriceText.text = "";
            upgradeButton.interactable = false;
            upgradeImg.sprite = upgradeNormalImg;
        }
    }

    public void UpgradeSelectedType()
    {
        if (upgrade.CanUpgrade())
        {
            upgrade.BuyUpgradeLevel();
            source.Play();
            upgradeMenuController.BuyAndRefresh();
            GUIEvents.UpdateCoins();
        }
        else
        {
            GUIEvents.StartNoMoney();
        }
    }

    public void ShowPopup()
    {
        skillPopup.Open(upgrade.icon, upgrade.name, upgrade.description);
    }

}
