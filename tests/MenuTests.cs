// The splash and menu jobs (1-11), then the rules they rest on: shop prices and coins, the profile's
// arithmetic, the achievements' Steam replies, settings kept across a reload.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Every test sets its starting state through PrefsManager or a seeded Steam store, drives the
/// scene through the inherited Load, Press, Click and Wait calls, and then checks UI texts,
/// sprites, PlayerPrefs and Steamworks calls. The static helpers below only locate objects and read
/// or seed those stores.
/// </summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Callers run this right after Load(Scenes.Menu), and again after a reload, because each load
    /// brings a new controller.
    /// </summary>
    static KeyInputControl Menu() => Object.FindObjectOfType<KeyInputControl>();

    static string Scene() => SceneManager.GetActiveScene().name;

    // The first object of that name under root (inactive ones too).
    static GameObject Find(GameObject root, string name)
    {
        // The search is depth-first. Each child is compared before its own subtree is searched,
        // and the first child's whole subtree comes before the second child. The root itself is
        // never compared, so Find(x, x.name) does not return x.
        foreach (Transform child in Children(root.transform))
        {
            if (child.name == name) return child.gameObject;
            var found = Find(child.gameObject, name);
            if (found != null) return found;
        }
        return null;
    }

    static IEnumerable<Transform> Children(Transform t)
    {
        // GetChild by index also returns inactive children, so hidden panels such as PanelCheats
        // and PanelExit can be found.
        for (int i = 0; i < t.childCount; i++) yield return t.GetChild(i);
    }

    // The shop entry whose button image is UpgradeButtons[i] (0 Armor .. 3 MainGun, 4 back, 5 ShockWave, 6 StopTime).
    static UpgradeWindow Shop(int i) => Menu().UpgradeButtons[i].transform.parent.GetComponent<UpgradeWindow>();

    /// <summary>
    /// The icon is the Image on the entry's first child, not on the entry itself.
    /// </summary>
    static string Icon(GameObject entry) => entry.transform.GetChild(0).GetComponent<Image>().sprite.name;

    // Steam's store as an earlier run left it.
    void SteamStore(params string[] lines)
    {
        // The folder is created first because File.WriteAllLines throws when the directory is
        // missing. Each line holds a tab-separated kind, a name and, for stats, a value, as in
        // "int\tCurrentCoins\t1234" or "achievement\tNUKE_10". It is always called before the
        // scene that reads Steam is loaded.
        Directory.CreateDirectory(folder);
        File.WriteAllLines(Path.Combine(folder, "SteamStats.txt"), lines);
    }

    // Steam's saved stat, read back as a new start reads it.
    static int SteamStat(string name)
    {
        // GetStat's bool result is not checked; callers rely only on the out value, expecting 0
        // after a reset and the saved numbers after an exit.
        SteamAPI.Init();
        SteamUserStats.GetStat(name, out int value);
        return value;
    }

    // A callback result Steam delivers at its next callback run.
    static void Reply(object result) =>
        typeof(SteamAPI).GetMethod("Queue", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new[] { result });

    /// <summary>
    /// Column 0 holds the achievement name and column 1 its mark, "+" when achieved and "-" when
    /// not.
    /// </summary>
    static string[] Row(Transform row) =>
        new[] { row.GetChild(0).GetComponent<Text>().text, row.GetChild(1).GetComponent<Text>().text };

    [Fact] // ru preview for Russian and Ukrainian, else en; the video plays 10 s, the menu comes 3 s later; Steam's stats reach the prefs
    public void Job01_Splash()
    {
        // The store is seeded before the load so the splash's Steam read finds 1234 coins. The
        // prefs value 5 set next must be overwritten by it, which the check after 0.1 s proves.
        SteamStore("int\tCurrentCoins\t1234", "float\tDifficulty\t0.25");
        PrefsManager.Coins = 5;
        // Both locales must give the Russian preview, and each Load starts the splash afresh.
        foreach (var lang in new[] { "ru_RU.UTF-8", "uk_UA.UTF-8" })
        {
            Environment.SetEnvironmentVariable("LANG", lang);
            Load(Scenes.Splash);
            Assert.Equal("Preview_ru", Object.FindObjectOfType<SplashScene>().img.sprite.name);
        }
        // Any other LANG, here German, gives the English preview; the timings below are counted
        // from this last load.
        Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
        Load(Scenes.Splash);
        var splash = Object.FindObjectOfType<SplashScene>();
        Assert.Equal("Preview_en", splash.img.sprite.name);
        Assert.True(splash.videoPlayer.isPrepared && splash.videoPlayer.isPlaying);
        Assert.Same(splash.videoPlayer.texture, splash.rawImg.texture);
        // The waits add up from this load: 0.1 s here, then 9.9 s with the video still shown, 10.1
        // s with it hidden and stopped, 12.9 s still on the splash and 13.1 s on the menu. Each
        // check therefore sits 0.1 s on either side of the 10 s and 13 s marks.
        Wait(0.1f);
        Assert.Equal(1234, PrefsManager.Coins);
        // Difficulty is compared to 4 decimal places because it is a float read back from text.
        Assert.Equal(0.25f, PrefsManager.Difficulty, 4);
        Wait(9.8f);
        Assert.True(splash.rawImage.activeSelf);
        Wait(0.2f);
        Assert.False(splash.rawImage.activeSelf || splash.videoPlayer.isPlaying);
        Wait(2.8f);
        Assert.Equal(Scenes.Splash, Scene());
        Wait(0.2f);
        Assert.Equal(Scenes.Menu, Scene());
    }

    [Fact] // Left/Right move the highlight and wrap; Return opens settings, upgrades, profile with the camera on them; back returns
    public void Job02_MenuNavigation()
    {
        Load(Scenes.Menu);
        var k = Menu();
        var camera = Camera.main;
        var panels = new[] { k.panelSettings, k.paneUpgrade, k.panelProfile };
        // The highlight starts on button 3, the launch button of Job03, so the first Right wraps
        // it to 0. Each pass checks that the button left behind, (i + 3) % 4, went back to white,
        // for example button 3 when i is 0.
        for (int i = 0; i < 3; i++)
        {
            Press(KeyCode.RightArrow);
            Assert.Equal(k.selected, k.menuButtons[i].image.color);
            Assert.Equal(Color.white, k.menuButtons[(i + 3) % 4].image.color);
            Press(KeyCode.Return);
            Assert.True(panels[i].activeSelf && !k.panelMenu.activeSelf);
            // Two seconds let the camera settle on the button's HangarFocus target before its
            // position and orthographic size are compared.
            Wait(2f);
            var focus = k.menuButtons[i].GetComponent<HangarFocus>();
            Near(focus.targetPosition, camera.transform.position);
            Assert.Equal(focus.targetCameraSize, camera.orthographicSize, 2);
            Press(KeyCode.Return);
            Assert.True(k.panelMenu.activeSelf && !panels[i].activeSelf);
            // The home view is (0, 0, -100) with size 2, and this wait lets the camera return
            // there.
            Wait(2f);
            Near(new Vector3(0, 0, -100), camera.transform.position);
            Assert.Equal(2f, camera.orthographicSize, 2);
        }
        // After the loop the highlight is on 2; three Left presses move it to 1, then 0, then wrap
        // to 3.
        for (int i = 0; i < 3; i++)
            Press(KeyCode.LeftArrow);
        Assert.Equal(k.selected, k.menuButtons[3].image.color);
        Assert.Equal(Color.white, k.menuButtons[0].image.color);
    }

    [Fact] // Return on Launch: the engine lights, ship and camera fly out, then "Scene - Game" loads
    public void Job03_Launch()
    {
        Load(Scenes.Menu);
        var hangar = Object.FindObjectOfType<Hangar>();
        var ship = hangar.player.transform;
        var camera = Camera.main.transform;
        // Return acts on the launch button at once, since the highlight starts there.
        Press(KeyCode.Return);
        Assert.True(ship.GetChild(0).gameObject.activeSelf);
        Assert.False(Menu().panelMenu.activeSelf);
        // At 2.5 s the ship and the camera must both be past x = 10 with the ship's scale
        // unchanged, while the scene is still Menu. At 5.5 s after the press, Game must be the
        // active scene.
        Wait(2.5f);
        Assert.True(ship.position.x > 10f && camera.position.x > 10f, ship.position + " " + camera.position);
        Assert.Equal(Vector3.one, ship.localScale);
        Assert.Equal(Scenes.Menu, Scene());
        Wait(3f);
        Assert.Equal(Scenes.Game, Scene());
    }

    [Fact] // a silhouette and a car cross the hangar and new ones follow; the layers shift with the tilt, deeper ones further
    public void Job04_HangarScenery()
    {
        Load(Scenes.Menu);
        var hangar = Object.FindObjectOfType<Hangar>().transform;
        // This finds the first hangar child whose name starts with the prefix. It skips old and
        // destroyed objects, which Unity's bool conversion of a Transform treats as false.
        Transform Crossing(string name, Transform old = null)
        {
            foreach (var child in Children(hangar))
                if (child.name.StartsWith(name) && child && child != old) return child;
            return null;
        }
        var silhouette = Crossing("ShipSilhouette");
        var car = Crossing("Car_");
        float sx = silhouette.position.x, cx = car.position.x;
        // Both start beyond 4.9 on either side. The sign checks require the silhouette's x scale
        // to share the sign of its position, and the car's x scale to have the opposite sign.
        Assert.True(Mathf.Abs(sx) > 4.9f && Mathf.Abs(cx) > 4.9f);
        Assert.True(silhouette.localScale.x * sx > 0 && car.localScale.x * cx < 0);
        // The tilt is set before the wait so the parallax check at the end reads shifted layers.
        InputSim.Acceleration = new Vector3(0.5f, 0f, 0f);
        Wait(1f);
        Assert.True(Mathf.Abs(silhouette.position.x) < 4.1f && Mathf.Abs(car.position.x) < 4.1f);
        // This waits up to 40 × 0.5 s = 20 s for a replacement of each kind to appear.
        for (int i = 0; i < 40 && (Crossing("ShipSilhouette", silhouette) == null || Crossing("Car_", car) == null); i++)
            Wait(0.5f);
        // By then the first pair must be destroyed, so both compare as false.
        Assert.False(silhouette || car);
        Assert.NotNull(Crossing("ShipSilhouette"));
        Assert.NotNull(Crossing("Car_"));
        var planes = Object.FindObjectOfType<HangarParalax>().hangarPlanes;
        // Layer i must sit at 4.5 × (i + 1), that is 4.5, 9 and 13.5 for the first three, compared
        // to 1 decimal place.
        for (int i = 0; i < planes.Length; i++)
            Assert.Equal(4.5f * (i + 1), planes[i].anchoredPosition.x, 1);
    }

    [Fact] // entries show level, price and affordability; buying takes coins and redraws all; MAX disables; too poor flashes; info popup
    public void Job05_UpgradeShop()
    {
        // With Armor at level 2 the next armor level costs 1000. Buying it leaves 450, which is
        // below the 500 the first drone level costs.
        PrefsManager.Coins = 1450;
        PrefsManager.SetInt("Armor", 2);
        // A gamepad device is chosen before loading so the failed purchase can be checked on
        // Gamepad.current's rumble.
        InputSim.SwitchDevice("XBOX");
        Load(Scenes.Menu);
        // From the starting highlight on 3, two Right presses reach button 1, which opens the
        // upgrades panel.
        Press(KeyCode.RightArrow);
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        // One frame lets the shop entries draw before their texts are read.
        Engine.Frame();
        UpgradeWindow armor = Shop(0), defenders = Shop(1), drones = Shop(2);
        var coins = Object.FindObjectOfType<UI_Coins>().GetComponent<Text>();
        Assert.Equal(new[] { "Level:2", "¢1000", "Level:0", "¢500" },
            new[] { armor.upgradeLevelText.text, armor.upgradePriceText.text, drones.upgradeLevelText.text, drones.upgradePriceText.text });
        Assert.Equal("UpgradeAvailable", drones.upgradeButton.image.sprite.name);
        Assert.Equal("1450", coins.text);

        // 1450 − 1000 = 450 coins remain. Level 3 is the last, so the entry shows MAX with no
        // price and its button stops responding.
        Click(armor.upgradeButton);
        Assert.Equal(450, PrefsManager.Coins);
        Assert.Equal(3, PlayerPrefs.GetInt("Armor"));
        Assert.Equal(new[] { "Level: MAX", "", "450" }, new[] { armor.upgradeLevelText.text, armor.upgradePriceText.text, coins.text });
        Assert.False(armor.upgradeButton.interactable);
        Assert.True(armor.GetComponent<AudioSource>().isPlaying);
        // The redraw covers every entry. Drones at 500 are now out of reach, while defenders stay
        // affordable, so their next price is at most 450.
        Assert.Equal("UpgradeButton", drones.upgradeButton.image.sprite.name);
        Assert.Equal("UpgradeAvailable", defenders.upgradeButton.image.sprite.name);

        // Since 500 > 450, nothing is bought. The coins stay the same, the coin text turns red and
        // plays its sound, and the rumble is set to 0.5; the text is white again after a second.
        Click(drones.upgradeButton);
        Assert.Equal(450, PrefsManager.Coins);
        Assert.Equal(Color.red, coins.color);
        Assert.True(coins.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0.5f, Gamepad.current.lowFrequencyMotorSpeed);
        Wait(1f);
        Assert.Equal(Color.white, coins.color);

        var info = Find(armor.gameObject, "Info").GetComponent<Button>();
        Click(info);
        var popup = Object.FindObjectOfType<SkillPopup>().gameObject;
        Assert.Equal("Armor", Find(popup, "Name").GetComponent<Text>().text);
        Assert.Equal("Each level gives the ship one more life.", Find(popup, "Description").GetComponent<Text>().text);
        // While the popup is open the back entry is not interactable. Closing the popup returns
        // the selection to the Info button that opened it.
        Assert.False(Menu().UpgradeButtons[4].GetComponent<Button>().interactable);
        Click(Find(popup, "Close").GetComponent<Button>());
        Assert.False(popup.activeSelf);
        Assert.Same(info.gameObject, EventSystem.current.currentSelectedGameObject);
    }

    [Fact] // prompts follow the scheme; music, sound and vibration flip setting and icon; controls grey the other; vibration hides on PC; sound off mutes slow motion
    public void Job06_Settings()
    {
        Load(Scenes.Menu);
        var k = Menu();
        // The prompt starts on the PC prompt and follows SwitchDevice at once, with no frame or
        // reload in between.
        var prompt = Object.FindObjectOfType<SwitchIconByControllType>().sourceImage;
        Assert.Equal("Prompt_PC", prompt.sprite.name);
        InputSim.SwitchDevice("PS4");
        Assert.Equal("Prompt_PS4", prompt.sprite.name);
        InputSim.SwitchDevice("XBOX");
        Assert.Equal("Prompt_XBOX", prompt.sprite.name);
        // One Right from the starting highlight reaches button 0, which opens settings.
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        Engine.Frame();
        GameObject music = k.OptionPanels[1], sound = k.OptionPanels[2], vibration = k.OptionPanels[3];
        Assert.Equal(new[] { "MusicOn", "SoundOn", "VibrationOn" }, new[] { Icon(music), Icon(sound), Icon(vibration) });
        // The two Right and Return pairs turn music and sound off by key, and vibration is turned
        // off by a click. The assert that follows proves all three are off.
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        Click(vibration.GetComponent<Button>());
        Assert.False(PrefsManager.OST || PrefsManager.SFX || PrefsManager.Vibration);
        Assert.Equal(new[] { "MusicOff", "SoundOff", "VibrationOff" }, new[] { Icon(music), Icon(sound), Icon(vibration) });

        var controls = Object.FindObjectOfType<PanelControls>();
        var grey = new Color(0.5f, 0.5f, 0.5f);
        // Absolute is the starting scheme, so relative is drawn grey (0.5, 0.5, 0.5) and absolute
        // white; each click swaps the two.
        Assert.Equal(new[] { grey, Color.white }, new[] { controls.relativeText.color, controls.absoluteText.color });
        Click(controls.relative);
        Assert.Equal(Controls.Type.Relative, PrefsManager.Control);
        Assert.Equal(new[] { Color.white, grey }, new[] { controls.relativeText.color, controls.absoluteText.color });
        Click(controls.absolute);
        Assert.Equal(Controls.Type.Absolute, PrefsManager.Control);
        Assert.Equal(grey, controls.relativeText.color);

        // After switching to the PC device, a frame runs before vibration is checked as hidden.
        InputSim.SwitchDevice("PC");
        Engine.Frame();
        Assert.False(vibration.activeSelf);
        // Loading Game shows that the sound setting outlives the scene change: the slow-motion
        // effect and its Sound child both start muted.
        Load(Scenes.Game);
        var slowMotion = Object.FindObjectOfType<StopTimeEffectAnimation>().gameObject;
        Assert.True(slowMotion.GetComponent<AudioSource>().mute && Find(slowMotion, "Sound").GetComponent<AudioSource>().mute);
    }

    [Fact] // the profile shows total coins, kills, percent and next mission; reset wipes prefs and Steam's stats and redraws
    public void Job07_Profile()
    {
        SteamStore("int\tEnemyKills\t56", "int\tTotalCoins\t4321");
        PrefsManager.TotalCoins = 4321;
        PrefsManager.Kills = 56;
        // Difficulty 0.05 gives next mission 0.05 × 100 = 5 and 4% complete, the mission before
        // it.
        PrefsManager.Difficulty = 0.05f;
        Load(Scenes.Menu);
        // Left from the starting highlight on 3 reaches button 2, which opens the profile.
        Press(KeyCode.LeftArrow);
        Press(KeyCode.Return);
        var p = Object.FindObjectOfType<ProfileWIndow>();
        string[] Shown() => new[] { p.totalCoinsTxt.text, p.destroyedTxt.text, p.completedTxt.text, p.nextTxt.text };
        Assert.Equal(new[] { "4321", "56", "4%", "5" }, Shown());
        Click(Find(p.gameObject, "Reset").GetComponent<Button>());
        // After the reset the next mission is 1 and completion is 0%, the same as difficulty 0.01
        // gives in Rules_ProfileProgress.
        Assert.Equal(new[] { "0", "0", "0%", "1" }, Shown());
        Assert.False(PlayerPrefs.HasKey("Kills") || PlayerPrefs.HasKey("TotalCoins"));
        Assert.Equal(0, SteamStat("EnemyKills"));
        Assert.Equal(0, SteamStat("TotalCoins"));
    }

    [Fact] // Steam's achievements reach the flags at start; the profile lists each with + or -; one Steam stores later shows too
    public void Job08_Achievements()
    {
        SteamStore("achievement\tNUKE_10");
        // The test starts from the splash and waits past its 13 s, so the start reads the NUKE_10
        // achievement from Steam before the menu appears.
        Load(Scenes.Splash);
        Wait(13.3f);
        Press(KeyCode.LeftArrow);
        Press(KeyCode.Return);
        var list = Object.FindObjectOfType<AchivementListUI>().transform;
        // The rows follow m_Achievements order: row 0 is Kill_FIRST_BOSS, row 12 is NUKE_10 (index
        // 12 in Job09) and row 19 is THREX.
        Assert.Equal(20, list.childCount);
        Assert.Equal(new[] { "Kill_FIRST_BOSS", "-" }, Row(list.GetChild(0)));
        Assert.Equal(new[] { "NUKE_10", "+" }, Row(list.GetChild(12)));
        Assert.Equal(new[] { "THREX", "-" }, Row(list.GetChild(19)));

        // THREX is stored through Steamworks directly. The two Returns close and reopen the
        // profile, and the list found afresh must show THREX as achieved while the other rows keep
        // their marks.
        SteamUserStats.SetAchievement("THREX");
        SteamUserStats.StoreStats();
        Press(KeyCode.Return);
        Press(KeyCode.Return);
        list = Object.FindObjectOfType<AchivementListUI>().transform;
        Assert.Equal(20, list.childCount);
        Assert.Equal(new[] { "THREX", "+" }, Row(list.GetChild(19)));
        Assert.Equal(new[] { "Kill_FIRST_BOSS", "-" }, Row(list.GetChild(0)));
    }

    [Fact] // the cheat buttons add and take 10000 coins, 0.1 difficulty, 1000 kills; reset clears prefs and Steam; the panel lists achievements
    public void Job09_CheatPanel()
    {
        SteamStore("int\tEnemyKills\t5", "achievement\tNUKE_10");
        PrefsManager.Kills = 5;
        // The store and index 12 of m_Achievements both mark NUKE_10, so row 12 must show "+".
        GameAchievements.m_Achievements[12].isAchieved = true;
        Load(Scenes.Menu);
        var panel = Find(Menu().gameObject, "PanelCheats");
        // The panel is found among inactive children and switched on by hand.
        panel.SetActive(true);
        var list = panel.GetComponent<CheatWindow>().achivementParent;
        Assert.Equal(20, list.childCount);
        Assert.Equal(new[] { "NUKE_10", "+" }, Row(list.GetChild(12)));
        Assert.Equal(new[] { "THREX", "-" }, Row(list.GetChild(19)));
        void Cheat(string name) => Click(Find(panel, name).GetComponent<Button>());
        Cheat("CoinsAdd");
        Cheat("DifficultyAdd");
        Cheat("KillsAdd");
        // Coins start at 0 and difficulty at 0.01. Adding gives 10000 coins and 10000 in the
        // total, 0.01 + 0.1 = 0.11 for difficulty, and 5 + 1000 = 1005 kills.
        Assert.Equal((10000, 10000, 0.11f, 1005), (PrefsManager.Coins, PrefsManager.TotalCoins, PrefsManager.Difficulty, PrefsManager.Kills));
        Cheat("CoinsRemove");
        Cheat("DifficultyRemove");
        Cheat("KillsRemove");
        // Removing takes the coins back to 0 but leaves the total at 10000, so the total only
        // grows. Difficulty returns to 0.01 and kills to 5.
        Assert.Equal((0, 10000, 0.01f, 5), (PrefsManager.Coins, PrefsManager.TotalCoins, PrefsManager.Difficulty, PrefsManager.Kills));
        // The reset must clear the prefs keys, the Steam kill stat and the NUKE_10 achievement in
        // the store.
        Cheat("ResetAll");
        Assert.False(PlayerPrefs.HasKey("TotalCoins") || PlayerPrefs.HasKey("Kills"));
        Assert.Equal(0, SteamStat("EnemyKills"));
        SteamUserStats.GetAchievement("NUKE_10", out bool nuke);
        Assert.False(nuke);
    }

    [Fact] // Back opens the exit panel; No returns to the menu; Yes stores the stats on Steam, saves the prefs and quits
    public void Job10_Exit()
    {
        PrefsManager.Coins = 321;
        PrefsManager.Kills = 12;
        Load(Scenes.Menu);
        var k = Menu();
        // The panel is found by name, with inactive objects included.
        var exit = Find(k.gameObject, "PanelExit").GetComponent<ExitWindow>();
        Press(KeyCode.Escape);
        Assert.True(exit.gameObject.activeSelf && !k.panelMenu.activeSelf);
        Click(exit.buttonNo);
        Assert.True(k.panelMenu.activeSelf && !exit.gameObject.activeSelf);
        Press(KeyCode.Escape);
        // The prefs file is written during the click, before any frame runs, in PlayerPrefs'
        // tab-separated type letter, key and value lines. Quitting waits for the next frame.
        Click(exit.buttonYes);
        Assert.Contains("i\tCoins\t321", File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt")));
        Engine.Frame();
        Assert.True(Engine.HasQuit);
        // The prefs values Coins and Kills reach Steam under the stat names CurrentCoins and
        // EnemyKills.
        Assert.Equal(321, SteamStat("CurrentCoins"));
        Assert.Equal(12, SteamStat("EnemyKills"));
    }

    [Fact] // the link button opens its address
    public void Job11_LinkButton()
    {
        Load(Scenes.Menu);
        var logged = new List<string>();
        // Every log message raised during the click is gathered, and exactly one, the OpenURL line
        // with the address, must appear. The handler is removed before the assert so later logs
        // cannot change the list.
        Application.LogCallback log = (text, stack, type) => logged.Add(text);
        Application.logMessageReceived += log;
        Click(Object.FindObjectOfType<UI_Button_GoToUrl>());
        Application.logMessageReceived -= log;
        Assert.Equal(new[] { "OpenURL: https://example.com/community" }, logged);
    }

    [Fact] // each level has its own price; exactly the price is enough; coins never go below zero; at max nothing more is bought
    public void Rules_UpgradePricesAndCoins()
    {
        // 1700 = 200 + 500 + 1000, ShockWave's three prices, so the last purchase spends exactly
        // the 1000 that remain.
        PrefsManager.Coins = 1700;
        Load(Scenes.Menu);
        Press(KeyCode.RightArrow);
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        // One Right inside the shop moves to ShockWave, entry 5, so each Return below buys it.
        Press(KeyCode.RightArrow);
        var shock = Shop(5);
        foreach (var price in new[] { 200, 500, 1000 })
        {
            Assert.Equal("¢" + price, shock.upgradePriceText.text);
            Assert.Equal("UpgradeAvailable", shock.upgradeButton.image.sprite.name);
            Press(KeyCode.Return);
        }
        Assert.Equal(0, PrefsManager.Coins);
        Assert.Equal(3, PlayerPrefs.GetInt("ShockWave"));
        Assert.Equal("Level: MAX", shock.upgradeLevelText.text);
        // At level 3 even 5000 coins buy nothing, and the red coin text shows the refusal.
        PrefsManager.Coins = 5000;
        Press(KeyCode.Return);
        Assert.Equal(5000, PrefsManager.Coins);
        Assert.Equal(Color.red, Object.FindObjectOfType<UI_Coins>().GetComponent<Text>().color);
        Assert.Equal(3, PlayerPrefs.GetInt("ShockWave"));
        // 199 is below every price seen here. The next Right moves to StopTime, which stays at
        // level 0 with the coins untouched.
        PrefsManager.Coins = 199;
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        Assert.Equal(199, PrefsManager.Coins);
        Assert.Equal(0, PlayerPrefs.GetInt("StopTime"));
    }

    [Fact] // percent complete is the mission before the next, capped at 100%; the next mission is difficulty x 100
    public void Rules_ProfileProgress()
    {
        Load(Scenes.Menu);
        // The component is taken from the still-hidden panel, so the same instance is checked on
        // every opening.
        var p = Menu().panelProfile.GetComponent<ProfileWIndow>();
        Press(KeyCode.LeftArrow);
        // Worked cases: 0.37 gives 0.37 × 100 = 37 as the next mission and 36% complete. 1.01
        // gives 101 and 100%, and 1.02 gives 102 with 101 capped to 100%.
        foreach (var (difficulty, percent, next) in new[] { (0.01f, "0%", "1"), (0.37f, "36%", "37"), (1.01f, "100%", "101"), (1.02f, "100%", "102") })
        {
            PrefsManager.Difficulty = difficulty;
            // Each pass opens the profile with Return so it redraws from the new difficulty, then
            // closes it with the second Return.
            Press(KeyCode.Return);
            Assert.Equal((percent, next), (p.completedTxt.text, p.nextTxt.text));
            Press(KeyCode.Return);
        }
    }

    [Fact] // replies for another app or failed are ignored; a good one overwrites (zero difficulty as 0.01); stored sets only its flag; unlocking twice does nothing
    public void Rules_AchievementsAndSteamReplies()
    {
        SteamStore("int\tCurrentCoins\t777");
        Load(Scenes.Splash);
        // The wait lets the start's read put 777 into Coins. The values set next are what the bad
        // replies must leave alone.
        Wait(0.1f);
        PrefsManager.Coins = 5;
        PrefsManager.Difficulty = 0.2f;
        // The reply with id 481 is for another app and the 480 one failed, so after a frame Coins
        // is still 5.
        Reply(new UserStatsReceived_t { m_nGameID = 481, m_eResult = EResult.k_EResultOK });
        Reply(new UserStatsReceived_t { m_nGameID = 480, m_eResult = EResult.k_EResultFail });
        Engine.Frame();
        Assert.Equal(5, PrefsManager.Coins);
        // A real request brings a good reply. Coins takes the stored 777, and since the store
        // holds no Difficulty, that value reads as 0.01.
        SteamUserStats.RequestCurrentStats();
        Engine.Frame();
        Assert.Equal(777, PrefsManager.Coins);
        Assert.Equal(0.01f, PrefsManager.Difficulty, 4);

        bool Achieved(AchievementName name) => Array.Find(GameAchievements.m_Achievements, a => a.achievementName == name).isAchieved;
        // Only THREX is a plain unlock for this app. WIN_10_LEVELS carries progress 3 of 10 and
        // NUKE_10 has id 481, so exactly one flag is set.
        Reply(new UserAchievementStored_t { m_nGameID = 480, m_rgchAchievementName = "THREX" });
        Reply(new UserAchievementStored_t { m_nGameID = 480, m_rgchAchievementName = "WIN_10_LEVELS", m_nCurProgress = 3, m_nMaxProgress = 10 });
        Reply(new UserAchievementStored_t { m_nGameID = 481, m_rgchAchievementName = "NUKE_10" });
        Engine.Frame();
        Assert.Single(GameAchievements.m_Achievements, a => a.isAchieved);
        Assert.True(Achieved(AchievementName.THREX));

        // Unlocking sets the local flag and also stores the achievement in Steam.
        GameAchievements.UnlockAchievement(AchievementName.NUKE_10);
        Assert.True(Achieved(AchievementName.NUKE_10));
        SteamUserStats.GetAchievement("NUKE_10", out bool stored);
        Assert.True(stored);
        // After Steam's stats and achievements are reset the local flag is still set, so the
        // second unlock does not reach Steam and the stored flag stays false.
        SteamUserStats.ResetAllStats(true);
        GameAchievements.UnlockAchievement(AchievementName.NUKE_10);
        SteamUserStats.GetAchievement("NUKE_10", out stored);
        Assert.False(stored);
    }

    [Fact] // music, sound, vibration and the control scheme stay chosen and drawn when the menu is loaded again
    public void Rules_SettingsKeptAcrossReload()
    {
        InputSim.SwitchDevice("XBOX");
        Load(Scenes.Menu);
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        Engine.Frame();
        var k = Menu();
        // Options 1, 2 and 3 are music, sound and vibration; each starts on and is turned off by
        // one click.
        foreach (var option in new[] { 1, 2, 3 })
            Click(k.OptionPanels[option].GetComponent<Button>());
        Click(Object.FindObjectOfType<PanelControls>().relative);
        // Reloading the menu builds new UI, so the controller is looked up again and the settings
        // panel is reopened before the checks.
        Load(Scenes.Menu);
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        Engine.Frame();
        k = Menu();
        Assert.Equal(new[] { "MusicOff", "SoundOff", "VibrationOff" }, new[] { Icon(k.OptionPanels[1]), Icon(k.OptionPanels[2]), Icon(k.OptionPanels[3]) });
        var controls = Object.FindObjectOfType<PanelControls>();
        Assert.Equal(new[] { Color.white, new Color(0.5f, 0.5f, 0.5f) }, new[] { controls.relativeText.color, controls.absoluteText.color });
        Assert.False(PrefsManager.OST || PrefsManager.SFX || PrefsManager.Vibration);
        Assert.Equal(Controls.Type.Relative, PrefsManager.Control);
    }
}
