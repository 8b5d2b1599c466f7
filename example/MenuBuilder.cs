// "Scene - Menu": the hangar, its camera and the menu with its panels, built from the game's classes.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using B = Build;

public static class MenuBuilder
{
    // The camera's menu spot and size, as KeyInputControl refocuses it.
    static readonly Vector3 Home = new Vector3(0, 0, -100);
    /// <summary>
    /// Home and HomeSize also serve as the Launch focus and as the focus the upgrade Back button
    /// returns to.
    /// </summary>
    const float HomeSize = 2f;

    // Shop entries in UpgradeButtons order (index 4 is the back entry), max levels fitting the game scene's
    // 3 blasters, 2 drones and 3 defenders, and the price of each level.
    static readonly (string name, int[] prices)[] Upgrades =
    {
        ("Armor", new[] { 200, 500, 1000 }),
        ("Defenders", new[] { 300, 700, 1500 }),
        ("Drones", new[] { 500, 1500 }),
        ("MainGun", new[] { 500, 1500 }),
        ("ShockWave", new[] { 200, 500, 1000 }),
        ("StopTime", new[] { 200, 500, 1000 }),
    };

    // Shows the cheat panel (the start option `cheats`).
    public static bool ShowCheats;

    public static void Build()
    {
        // The camera first: Hangar.Start reads Camera.main.
        var camera = B.Obj("Main Camera", tag: "MainCamera");
        camera.transform.position = Home;
        camera.Add<Camera>(c => c.orthographicSize = HomeSize);
        camera.Add<HangarCamera>();
        B.Obj("EventSystem").Add<EventSystem>();
        B.Obj("VibrationManager").Add<VibrationManager>();
        var input = B.Obj("PlayerInput");
        // One PlayerInput, shared by the back-prompt icon switcher and VibroByControllType.
        var playerInput = input.Add<PlayerInput>();

        // The hangar: the ship (child 0 its engine flame, lit at launch), the tunnel, silhouettes and cars crossing.
        var hangar = B.Obj("Hangar");
        var ship = Art(B.Obj("PlayerShip", hangar));
        ship.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        ship.Add<Animator>();
        // Built inactive as the ship's first child.
        Art(B.Obj("EngineFlame", ship, active: false));
        hangar.Add<Hangar>(h =>
        {
            h.player = ship;
            h.tunnel = Art(B.Obj("Tunnel", hangar));
            h.shipSilhouette = Art(B.Prefab("ShipSilhouette"));
            h.hangarCars = new[] { Art(B.Prefab("Car_1")), Art(B.Prefab("Car_2")) };
        });
        var paralax = B.Obj("HangarParalax");
        var planes = new RectTransform[3];
        for (int i = 0; i < planes.Length; i++)
        {
            var layer = B.Obj("Layer" + i, paralax);
            planes[i] = layer.Add<RectTransform>();
            // Each layer gets its own RectTransform and a 20 by 6 image.
            layer.Add<Image>(img => img.sprite = B.Blank(layer.name, 20, 6));
        }
        paralax.Add<HangarParalax>(p => p.hangarPlanes = planes);

        // The menu row: 0 settings, 1 upgrades, 2 profile, 3 launch, each with the camera focus it opens with.
        var canvas = B.Obj("Canvas");
        var menu = B.Obj("PanelMenu", canvas);
        var settings = B.Obj("PanelSettings", canvas, active: false);
        var upgrades = B.Obj("PanelUpgrade", canvas, active: false);
        var profile = B.Obj("PanelProfile", canvas, active: false);
        var exit = B.Obj("PanelExit", canvas, active: false);
        // Index i of focus belongs to names[i]: settings left, upgrades right, profile lower and
        // closer, launch at Home.
        var focus = new[] { (new Vector3(-1.5f, 0.3f, -100), 1.2f), (new Vector3(1.5f, 0.3f, -100), 1.2f),
            (new Vector3(0, -0.5f, -100), 1.4f), (Home, HomeSize) };
        var names = new[] { "Settings", "Upgrades", "Profile", "Launch" };
        var menuButtons = new Button[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            var entry = Entry(names[i], menu);
            // Added after Entry's Image, so each button sits beside the highlight parts
            // KeyInputControl uses.
            menuButtons[i] = entry.Add<Button>();
            var (position, size) = focus[i];
            entry.Add<HangarFocus>(f => { f.targetPosition = position; f.targetCameraSize = size; });
        }
        // Shows the exit panel and hides the menu; ExitWindow below returns to the same menu.
        var back = B.Button("Back", menu, () => { exit.SetActive(true); menu.SetActive(false); });
        back.gameObject.Add<UI_Button_Back>();
        B.Button("Community", menu).gameObject.Add<UI_Button_GoToUrl>(u => u.targetUrl = "https://example.com/community");
        var prompt = B.Obj("BackPrompt", menu).Add<Image>();
        prompt.gameObject.Add<SwitchIconByControllType>(s =>
        {
            s.sourceImage = prompt;
            s.pcIcon = B.Blank("Prompt_PC");
            s.xboxIcon = B.Blank("Prompt_XBOX");
            s.ps4Icon = B.Blank("Prompt_PS4");
            s.playerInput = playerInput;
        });

        // Settings: the back entry, the music, sound and vibration toggles, and the control scheme choice.
        var options = new[]
        {
            Entry("Back", settings),
            Toggle<OST_Window>("Music", settings, w => w.ChangeState()),
            Toggle<SFX_Window>("Sound", settings, w => w.ChangeState()),
            Toggle<VibrationWindow>("Vibration", settings, w => w.ChangeState()),
        };
        // options[3] is the Vibration entry.
        input.Add<VibroByControllType>(v => v.Set("playerInput", playerInput).Set("vibro", options[3]));
        var controls = B.Obj("Controls", settings);
        controls.Add<PanelControls>(p =>
        {
            p.relative = B.Button("Relative", controls);
            p.relativeText = B.Label("Text", p.relative.gameObject, "Relative");
            p.absolute = B.Button("Absolute", controls);
            p.absoluteText = B.Label("Text", p.absolute.gameObject, "Absolute");
        });

        // Upgrades: the coin count, six shop entries around the back entry, and the skill popup.
        var controller = upgrades.Add<UpgradeMenuController>();
        var coins = B.Obj("Coins", upgrades);
        coins.Add<Text>();
        coins.Add<AudioSource>();
        coins.Add<UI_Coins>();
        var upgradeBack = B.Button("Back", upgrades, () =>
        {
            // Sends the camera back to Home before swapping the panels.
            EventManager.FocusCamera(Home, HomeSize);
            upgrades.SetActive(false);
            menu.SetActive(true);
        });
        upgradeBack.gameObject.Add<UI_Button_Back>();
        var popup = B.Obj("SkillPopup", upgrades, active: false);
        var skill = popup.Add<SkillPopup>(s => s
            .Set("skillName", B.Label("Name", popup))
            .Set("description", B.Label("Description", popup))
            .Set("icon", B.Obj("Icon", popup).Add<Image>())
            .Set("buttonBack", upgradeBack));
        // Hides the popup, makes upgradeBack clickable again and tells the controller.
        B.Button("Close", popup, () =>
        {
            popup.SetActive(false);
            upgradeBack.interactable = true;
            controller.ClosePopup();
        });
        var windows = new UpgradeWindow[Upgrades.Length];
        // Seven slots: six shop entries plus upgradeBack fixed at 4.
        var upgradeButtons = new Image[Upgrades.Length + 1];
        upgradeButtons[4] = upgradeBack.image;
        var available = B.Blank("UpgradeAvailable");
        for (int i = 0; i < Upgrades.Length; i++)
        {
            var so = ScriptableObject.CreateInstance<UpgradeSO>();
            so.name = Upgrades[i].name;
            so.description = so.name + "Description";
            so.icon = B.Blank(so.name + "Icon");
            so.prices = Upgrades[i].prices;
            so.maxLevel = so.prices.Length;
            var go = B.Obj(so.name, upgrades);
            go.Add<AudioSource>();
            var window = windows[i] = go.Add<UpgradeWindow>(w => w
                .Set("upgradeMenuController", controller).Set("skillPopup", skill).Set("upgrade", so).Set("upgradeAvailble", available));
            window.upgradeLevelText = B.Label("Level", go);
            window.upgradePriceText = B.Label("Price", go);
            window.upgradeButton = B.Button("UpgradeButton", go);
            // Skips slot 4: Armor to MainGun land in 0 to 3, and ShockWave and StopTime in 5 and
            // 6.
            upgradeButtons[i < 4 ? i : i + 1] = window.upgradeButton.image;
            Button info = null;   // the info button passes itself to the controller
            // A C# lambda cannot use a variable inside its own initializer, so info is declared
            // first. Each loop pass has its own window and info.
            info = B.Button("Info", go, () =>
            {
                window.ShowPopup();
                controller.ShowPopup(info);
                popup.SetActive(true);
            });
        }
        // Set only after the loop, once every window exists.
        controller.Set("upgradeWindows", windows);

        // Profile: the back entry, the stats with their reset, and the achievements list.
        var backProfile = B.Obj("Back", profile);
        backProfile.Add<Image>(i => i.sprite = B.Blank("Back"));
        // HangarFocus with no target set here.
        backProfile.Add<HangarFocus>();
        var stats = profile.Add<ProfileWIndow>(p =>
        {
            p.totalCoinsTxt = B.Label("TotalCoins", profile);
            p.destroyedTxt = B.Label("Destroyed", profile);
            p.completedTxt = B.Label("Completed", profile);
            p.nextTxt = B.Label("NextMission", profile);
        });
        B.Button("Reset", profile, () => stats.ResetProgres());
        // One row prefab is shared by the achievements list and the cheat window.
        var row = B.Prefab("AchievementRow");
        B.Label("Name", row);
        B.Label("State", row);
        B.Obj("Achievements", profile).Add<AchivementListUI>(a => a.prefab = row);

        // The cheat panel (opened by nothing in the menu) and the exit confirmation.
        var cheats = B.Obj("PanelCheats", canvas, active: ShowCheats);
        var cheat = cheats.Add<CheatWindow>(c => { c.achivementParent = B.Obj("List", cheats).transform; c.prefab = row; });
        B.Button("CoinsAdd", cheats, () => cheat.AddRemoveCoins(true));
        B.Button("CoinsRemove", cheats, () => cheat.AddRemoveCoins(false));
        B.Button("DifficultyAdd", cheats, () => cheat.AddRemoveDifficulty(true));
        B.Button("DifficultyRemove", cheats, () => cheat.AddRemoveDifficulty(false));
        B.Button("KillsAdd", cheats, () => cheat.AddRemoveKills(true));
        B.Button("KillsRemove", cheats, () => cheat.AddRemoveKills(false));
        B.Button("ResetAll", cheats, () => cheat.ResetAll(true));
        exit.Add<ExitWindow>(e =>
        {
            e.buttonYes = B.Button("Yes", exit, e.YesB);
            e.buttonNo = B.Button("No", exit, e.NoB);
            e.panelMenu = menu;
        });

        canvas.Add<KeyInputControl>(k =>
        {
            k.useInputSys = true;
            k.selected = new Color(1f, 0.8f, 0.2f);
            k.unSelected = Color.white;
            k.menuButtons = menuButtons;
            k.OptionPanels = options;
            k.UpgradeButtons = upgradeButtons;
            k.panelMenu = menu;
            k.panelSettings = settings;
            k.paneUpgrade = upgrades;
            k.panelProfile = profile;
            k.backProfile = backProfile;
            // Highlights whichever menu index the component holds at build time.
            menuButtons[k.button].image.color = k.selected;
        });
    }

    static GameObject Art(GameObject go)
    {
        // The sprite is named after the object.
        go.Add<SpriteRenderer>(r => r.sprite = B.Blank(go.name));
        return go;
    }

    // An entry KeyInputControl highlights: an Image, isSelected and a selection Animation.
    static GameObject Entry(string name, GameObject parent)
    {
        var go = B.Obj(name, parent);
        go.Add<Image>(i => i.sprite = B.Blank(name));
        go.Add<isSelected>();
        go.Clip("Selected");
        return go;
    }

    // A settings entry whose click flips its setting; the window draws the state on its icon.
    static GameObject Toggle<T>(string name, GameObject parent, Action<T> change) where T : MonoBehaviour
    {
        var go = Entry(name, parent);
        var icon = B.Obj("Icon", go).Add<Image>();
        var window = go.Add<T>(w => w.Set("activeIcon", icon).Set("active", B.Blank(name + "On")).Set("inactive", B.Blank(name + "Off")));
        // The listener captures window, so each click calls change on that entry's own T.
        go.Add<Button>().onClick.AddListener(() => change(window));
        return go;
    }
}
