using System;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Type = Drop_Control.Drop_TYPES;

public class CombatTests : GameTest
{
    static T Find<T>() where T : Component => Object.FindObjectOfType<T>();

    static GameObject Tagged(string tag) => GameObject.FindGameObjectWithTag(tag);

    static GameObject Child(Component parent, string name)
    {
        var t = parent.transform;
        return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject).First(go => go.name == name);
    }

    static void Keys(params KeyCode[] keys)
    {
        foreach (var key in keys)
            Press(key);
    }

    // The pooled copies of a prefab that are in use.
    static GameObject[] Active(string prefab)
    {
        var pools = Find<Pools>().transform;
        return Enumerable.Range(0, pools.childCount).Select(i => pools.GetChild(i).gameObject)
            .Where(go => go.activeSelf && go.name == prefab + "(Clone)").ToArray();
    }

    // The ship touches a bonus of that type.
    static void Pick(Type type)
    {
        var bonus = Object.Instantiate(Find<Drop>().bonuses[(int)type], GameBuilder.Player.transform.position, Quaternion.identity);
        Until(() => bonus == null, 1f);
    }

    static GameObject Enemy()
    {
        Until(() => Tagged("Enemy") != null);
        Engine.Frame();
        return Tagged("Enemy");
    }

    // The last wave: the boss comes once its enemies are gone; returns it when it has arrived on screen.
    Boss LastWave()
    {
        level.wavesLeft = 0;
        Until(() => Find<Boss>() != null && Find<Boss>().state != Boss.States.Spawning);
        return Find<Boss>();
    }

    [Fact] // Shield restores a defender, plasma fires two opposite spirals, Fireblast a ring of 20, Overdrive swaps the ammo, Nuke clears enemies and asteroids.
    public void Job19_Bonuses()
    {
        PrefsManager.Difficulty = 0.31f;
        PrefsManager.SetInt("Defenders", 1);
        UnityEngine.Random.InitState(0); // the asteroid area is active with this seed
        Load(Scenes.Game);
        var defender = Find<DefendersController>().defenders[0];
        defender.GetComponent<Health>().TakeDamage(1f);
        Pick(Type.ShieldRestore);
        Assert.True(defender.activeSelf);
        Pick(Type.Plasma_Spiral);
        Wait(0.05f);
        var angles = Active("Fireblast - Ammo").Select(a => Mathf.Round(a.transform.eulerAngles.z)).ToArray();
        Assert.Contains(24f, angles);
        Assert.Contains(336f, angles);
        Wait(1.5f);
        Pick(Type.Fireblast);
        Assert.Equal(20, Active("Fireblast - Ammo").Length);
        Pick(Type.Overdrive);
        Until(() => Tagged("Enemy") != null && Tagged("Obstacle") != null);
        Assert.NotEmpty(Active("Overdrive Ammo"));
        Pick(Type.Nuke);
        Assert.Null(Tagged("Enemy"));
        Assert.Null(Tagged("Obstacle"));
        Assert.True(PrefsManager.Kills > 0);
    }

    [Fact] // A saved shock wave shows and charges over 60 s; ready, Q shows the wave, which hurts enemies by 50 + 10 a level.
    public void Job20_Skills()
    {
        PrefsManager.SetInt("ShockWave", 2);
        Load(Scenes.Game);
        var skill = Find<SkillUI>();
        var button = skill.GetComponent<Button>();
        var wave = Child(GameBuilder.Player, "Shock Wave");
        Assert.Equal("Shock Wave Skill", skill.name);
        Wait(30f);
        Assert.Equal("50%", skill.GetComponentInChildren<Text>().text);
        Assert.False(button.interactable);
        Wait(30.1f);
        Assert.True(button.interactable);
        Assert.Equal(Color.green, button.image.color);
        var enemy = Enemy().GetComponent<Health>();
        enemy.health = 100f;
        enemy.transform.position = GameBuilder.Player.transform.position + Vector3.up;
        Press(KeyCode.Q);
        Wait(0.1f);
        Assert.True(wave.activeSelf);
        Assert.Equal(30f, enemy.health);
        Assert.False(button.interactable);
        Wait(0.5f);
        Assert.False(wave.activeSelf);
    }

    [Fact] // E stops enemies, asteroids, spawning and the background for 5 s with the stop-time sound, then all resumes.
    public void Job21_SlowMotion()
    {
        PrefsManager.Difficulty = 0.31f;
        PrefsManager.SetInt("StopTime", 5);
        PrefsManager.SetInt("Armor", 5);
        UnityEngine.Random.InitState(0);
        Load(Scenes.Game);
        InputSim.SetPointer(Vector2.one); // low, out of the Cruisers' lasers
        var asteroids = Find<AsteroidAreaControl>();
        var stars = Find<BackgroudControl>().GetComponentInChildren<ParticleSystem>();
        var sound = Find<StopTimeEffectAnimation>().GetComponent<AudioSource>();
        Wait(30.1f);
        var spawned = level.enemiesSpawned;
        Until(() => level.enemiesSpawned > spawned); // a group is coming in
        Press(KeyCode.E);
        var enemy = Tagged("Enemy").transform;
        var rock = Tagged("Obstacle").transform;
        rock.GetComponent<Health>().isInvulnerable = true; // kept whole against stray shots
        var (at, rockAt, turn, waves) = (enemy.position, rock.position, rock.rotation, level.wavesLeft);
        spawned = level.enemiesSpawned;
        Wait(4.5f);
        Assert.Equal(at, enemy.position);
        Assert.Equal(rockAt, rock.position);
        Assert.Equal(turn, rock.rotation);
        Assert.Equal(spawned, level.enemiesSpawned);
        Assert.Equal(waves, level.wavesLeft);
        Assert.False(asteroids.IsInvoking("SpawnAsteroid"));
        Assert.True(stars.isPaused);
        Assert.True(sound.isPlaying);
        Wait(1f);
        Assert.NotEqual(at, enemy.position);
        Assert.NotEqual(rockAt, rock.position);
        Assert.True(asteroids.IsInvoking("SpawnAsteroid"));
        Assert.True(stars.isPlaying);
        Assert.False(sound.isPlaying);
    }

    [Fact] // The boss arrives on screen, moves to its next phase firing, shows damage spots as it weakens; a lost level brings it back.
    public void Job22_Bosses()
    {
        PrefsManager.Difficulty = 0.05f; // any of the four may come: with the harness's seed, the Skull
        Load(Scenes.Game);
        var boss = LastWave();
        var name = boss.name;
        Assert.Equal(Camera.main.ViewportToWorldPoint(new Vector3(0.7f, 0.5f)), boss.transform.position);
        var skull = boss.GetComponent<Skull>();
        Wait(16f);
        Assert.Equal(Skull.Phase.FreeMovement, skull.phase);
        Assert.NotNull(Tagged("Enemy_Ammo"));
        var health = boss.GetComponent<Health>();
        Assert.DoesNotContain(boss.damageSpots, s => s.activeSelf);
        health.TakeDamage(health.health / 2f);
        Engine.Frame();
        var halfway = boss.damageSpots.Count(s => s.activeSelf);
        health.TakeDamage(health.health - 1f);
        Engine.Frame();
        Assert.True(halfway > 0);
        Assert.True(boss.damageSpots.Count(s => s.activeSelf) > halfway);
        for (int i = 0; i < 3; i++)
            GameBuilder.Player.TakeDamage(1f);
        Wait(2.1f);
        Press(KeyCode.Return);
        Engine.Frame();
        Assert.Equal(name, LastWave().name);
    }

    [Fact] // Above difficulty 0.3 asteroids come during waves, pushed left and turning, and go when they leave; none after a loss.
    public void Job23_Asteroids()
    {
        PrefsManager.Difficulty = 0.31f;
        UnityEngine.Random.InitState(0);
        Load(Scenes.Game);
        var asteroids = Find<AsteroidAreaControl>();
        Wait(2.5f);
        Assert.Null(Tagged("Obstacle"));
        Until(() => Tagged("Obstacle") != null);
        var rock = Tagged("Obstacle");
        var turn = rock.transform.rotation;
        Wait(0.5f);
        Assert.True(rock.GetComponent<Rigidbody2D>().velocity.x < -1f);
        Assert.NotEqual(turn, rock.transform.rotation);
        Wait(15f);
        Assert.True(rock == null || !rock.activeSelf);
        for (int i = 0; i < 3; i++)
            GameBuilder.Player.TakeDamage(1f);
        Assert.False(asteroids.IsInvoking("SpawnAsteroid"));
    }

    [Fact] // Kills add their score in seven digits; a notice shows its text and plays its animation.
    public void Job24_ScoreAndNotices()
    {
        Load(Scenes.Game);
        Assert.Equal("0000000", GameBuilder.Score.text);
        var enemy = Enemy().GetComponent<Health>();
        enemy.TakeDamage(enemy.health);
        Assert.Equal("0000100", GameBuilder.Score.text);
        var note = Find<Notification_UI>();
        EventManager.UpdateNotification("Final wave!");
        Assert.Equal("Final wave!", note.GetComponent<Text>().text);
        Assert.True(note.GetComponent<Animator>().GetTrigger("Show"));
    }

    [Fact] // The overlay, Escape and focus loss pause; the pause keys resume, set options, open and close exit, restart and go to the menu.
    public void Job25_Pause()
    {
        Load(Scenes.Game);
        SteamFriends.ActivateGameOverlay();
        Engine.Frame();
        Assert.Equal(0f, Time.timeScale);
        SteamFriends.CloseGameOverlay();
        Engine.Frame();
        Assert.Equal(1f, Time.timeScale);
        Wait(3f);
        var keys = Find<KeyInputControlInGame>();
        var p = keys.inGamePanels; // exit, options, HUD, pause menu, pause buttons
        Press(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(p[3].activeSelf && !p[2].activeSelf);
        Assert.Equal(Color.yellow, keys.inGameButtons[3].image.color); // Resume
        Press(KeyCode.Return); // Resume
        Assert.Equal(1f, Time.timeScale);
        Assert.True(p[2].activeSelf && !p[3].activeSelf);
        Engine.SendMessageToAll("OnApplicationFocus", false);
        Assert.Equal(0f, Time.timeScale);
        // Options: music off, sound off, back.
        Keys(KeyCode.LeftArrow, KeyCode.Return, KeyCode.Return, KeyCode.RightArrow, KeyCode.Return, KeyCode.RightArrow, KeyCode.Return);
        Assert.False(PrefsManager.OST);
        Assert.False(PrefsManager.SFX);
        Assert.True(p[4].activeSelf && !p[1].activeSelf);
        Keys(KeyCode.LeftArrow, KeyCode.Return); // Exit
        Assert.True(p[0].activeSelf && !p[3].activeSelf);
        Assert.Equal(Color.yellow, keys.inGameExitButtons[1].image.color); // No
        Press(KeyCode.Return); // No
        Assert.True(p[3].activeSelf && !p[0].activeSelf);
        Keys(KeyCode.LeftArrow, KeyCode.Return); // Restart
        Engine.Frame();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(Level.LevelStates.start, level.state);
        Keys(KeyCode.Escape, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.Return, KeyCode.LeftArrow, KeyCode.Return); // Exit, Yes
        Assert.Equal(Scenes.Menu, SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        Load(Scenes.Game);
        Assert.False(KeyInputControlInGame.Pause); // the next mission does not start paused
    }

    [Fact] // A shake event shakes the camera round where it follows the ship; it comes back there, after a second shake in the first too.
    public void Job26_CameraShake()
    {
        Load(Scenes.Game);
        Wait(3f);
        InputSim.SetPointer(new Vector2(960f, 1080f)); // the ship flies to the top and the camera follows
        Wait(1.5f);
        InputSim.SetPointer(new Vector2(960f, 540f)); // back in the middle of the view, where the camera stays
        Wait(1f);
        var camera = Camera.main.transform;
        var at = camera.position;
        Assert.Equal(0.3f, at.y, 3);
        EventManager.BeginCameraShake(0.5f);
        var path = Enumerable.Range(0, 20).Select(i =>
        {
            if (i == 10) EventManager.BeginCameraShake(0.5f);
            Engine.Frame();
            return camera.position;
        }).ToArray();
        Assert.Contains(path, p => p.x != at.x);
        Assert.All(path, p => Assert.InRange(p.y - at.y, -0.1f, 0.1f));
        Wait(0.5f);
        Assert.Equal(at, camera.position);
    }

    [Fact] // One background, a scrolling level area, spinning bonuses, effects that hide, real-time highlights while paused, rumble, text reveal.
    public void Job27_Effects()
    {
        InputSim.SwitchDevice("XBOX");
        Load(Scenes.Game);
        Assert.Single(Find<BackgroudControl>().backgrounds, b => b.activeSelf);
        var area = Find<LevelArea>().transform;
        var x = area.position.x;
        var bonus = Object.Instantiate(Find<Drop>().bonuses[0], new Vector3(2f, 2f, 0f), Quaternion.identity);
        Wait(0.25f);
        Assert.Equal(90f, bonus.transform.eulerAngles.z, 1);
        var enemy = Enemy().GetComponent<Health>();
        Assert.True(area.position.x > x);
        enemy.TakeDamage(enemy.health);
        Assert.Single(Active("Death Effect"));
        Wait(0.7f);
        Assert.Empty(Active("Death Effect"));
        GameBuilder.Player.TakeDamage(1f);
        Assert.Equal(0.5f, Gamepad.current.lowFrequencyMotorSpeed);
        Wait(0.25f);
        Assert.Equal(0f, Gamepad.current.lowFrequencyMotorSpeed);
        Keys(KeyCode.Escape, KeyCode.LeftArrow);
        var highlight = Find<KeyInputControlInGame>().inGameButtons[0].GetComponent<Animation>()["AnimColor"];
        Wait(0.25f);
        Assert.InRange(highlight.normalizedTime, 0.4f, 0.6f);
        Keys(KeyCode.RightArrow, KeyCode.Return); // Resume
        for (int i = 0; i < 3; i++)
            GameBuilder.Player.TakeDamage(1f);
        Wait(2.1f);
        var finish = Find<TextStyle>().GetComponent<Text>();
        Assert.NotEqual("Mission.1.Fail", finish.text);
        Wait(1f);
        Assert.Equal("Mission.1.Fail", finish.text);
        var reveal = finish.GetComponent<TextStyle>();
        reveal.enabled = false;
        reveal.enabled = true;
        Wait(0.5f);
        reveal.enabled = false; // cut short mid-reveal, the next reveal shows the same text
        reveal.enabled = true;
        Wait(2f);
        Assert.Equal("Mission.1.Fail", finish.text);
    }

    [Fact] // Slow motion charges 10% faster a level and from zero again after use; a skill at level 0 never charges or fires.
    public void Rules_SkillCooldowns()
    {
        PrefsManager.SetInt("StopTime", 5);
        PrefsManager.SetInt("ShockWave", 0);
        Load(Scenes.Game);
        var slowMotion = Find<SkillUI>();
        var text = slowMotion.GetComponentInChildren<Text>();
        var button = slowMotion.GetComponent<Button>();
        var shockWave = Field<GameObject>(Find<SkillController>(), "shockWaveGO");
        Wait(15f);
        Assert.Equal("50%", text.text);
        Wait(15.1f);
        Assert.True(button.interactable);
        Press(KeyCode.E);
        Assert.False(button.interactable);
        Wait(15f);
        Assert.Equal("50%", text.text);
        Assert.False(shockWave.activeSelf);
        Assert.Equal("", Child(shockWave.transform, "Cooldown").GetComponent<Text>().text);
        Press(KeyCode.Q);
        Assert.False(Child(GameBuilder.Player, "Shock Wave").activeSelf);
    }

    [Fact] // Shield restores one defender a pickup within the saved level; nuke kills count and the tenth unlocks NUKE_10; Overdrive lasts 10 s from the last pickup, and no fire follows a win.
    public void Rules_Bonuses()
    {
        PrefsManager.SetInt("Defenders", 2);
        Load(Scenes.Game);
        var defenders = Find<DefendersController>().defenders;
        defenders[0].GetComponent<Health>().TakeDamage(1f);
        defenders[1].GetComponent<Health>().TakeDamage(1f);
        Pick(Type.ShieldRestore);
        Assert.Equal(1, defenders.Count(d => d.activeSelf));
        Pick(Type.ShieldRestore);
        Pick(Type.ShieldRestore);
        Assert.Equal(new[] { true, true, false }, defenders.Select(d => d.activeSelf));

        var fighter = Find<EnemySpawner>().fighters[0];
        void Nuke(int fighters)
        {
            for (int i = 0; i < fighters; i++)
                Object.Instantiate(fighter, new Vector3(2f, i * 0.4f - 1.8f, 0f), Quaternion.identity);
            Engine.Frame();
            Pick(Type.Nuke);
        }
        bool Unlocked() => GameAchievements.m_Achievements[(int)AchievementName.NUKE_10].isAchieved;
        Nuke(9);
        Assert.Equal(9, PrefsManager.Kills);
        Assert.False(Unlocked());
        Nuke(1);
        Assert.Equal(10, PrefsManager.Kills);
        Assert.True(Unlocked());
        Assert.True(SteamUserStats.GetAchievement("NUKE_10", out var stored) && stored);

        var turret = Find<Turret_Control>();
        Pick(Type.Overdrive);
        Wait(6f);
        Pick(Type.Overdrive);
        Wait(9.5f);
        Assert.Equal("Overdrive Ammo", turret.Ammo.name);
        Wait(1f);
        Assert.Equal("Player Ammo", turret.Ammo.name);
        var boss = LastWave().GetComponent<Health>();
        Pick(Type.Overdrive);
        boss.TakeDamage(boss.health); // a win: the Overdrive running out after it leaves the turret silent
        Wait(10.5f);
        Assert.False(turret.IsInvoking("Shoot"));
    }

    [Fact] // Gate's shield drops only when both reactors are down, showing the core's outline, and is back 10 s later; Shamash can be hurt only when all its armour is gone.
    public void Rules_BossPhases()
    {
        PrefsManager.Difficulty = 0.04f;
        Load(Scenes.Game);
        var gate = LastWave().GetComponent<Gate>();
        Engine.Frame();
        gate.reactorTopHealth.TakeDamage(100f);
        Wait(1f);
        Assert.True(gate.shield.activeSelf);
        gate.reactorBotHealth.TakeDamage(100f);
        Engine.Frame();
        Assert.False(gate.shield.activeSelf);
        Wait(9.8f);
        Assert.False(gate.shield.activeSelf);
        Assert.Equal(1f, gate.turretCoreOutline.color.a); // the core's outline shows while the shield is down
        Wait(0.3f);
        Assert.True(gate.shield.activeSelf);
        Assert.True(gate.reactorTopHealth.gameObject.activeSelf && gate.reactorBotHealth.gameObject.activeSelf);
        Wait(1f);
        Assert.Equal(0f, gate.turretCoreOutline.color.a);

        EnemySpawner.spawnBoss = false;
        PrefsManager.Difficulty = 0.03f;
        Load(Scenes.Game);
        var shamash = LastWave();
        var health = shamash.GetComponent<Health>();
        var armour = shamash.GetComponent<Shamash>().armorParts.Select(a => a.GetComponent<Health>()).ToArray();
        armour[0].TakeDamage(100f);
        armour[2].TakeDamage(100f);
        var hp = health.health;
        health.TakeDamage(1f);
        Assert.Equal(hp, health.health);
        armour[1].TakeDamage(100f);
        health.TakeDamage(1f);
        Assert.Equal(hp - 1f, health.health);
        // The Arkanoid phase bounces keep their speed; slow motion stands Shamash still.
        Until(() => shamash.GetComponent<Shamash>().phase == Shamash.Phase.Arkanoid);
        var body = shamash.GetComponent<Rigidbody2D>();
        float fastest = 0f;
        for (float t = 0f; t < 5f; t += Engine.FrameTime, Engine.Frame())
            fastest = Mathf.Max(fastest, Mathf.Max(Mathf.Abs(body.velocity.x), Mathf.Abs(body.velocity.y)));
        Assert.InRange(fastest, 1f, 2.4f);
        EventManager.SlowMotionUse(true);
        var at = shamash.transform.position;
        Wait(1f);
        Assert.Equal(at, shamash.transform.position);
        EventManager.SlowMotionUse(false);
        Wait(0.1f);
        Assert.NotEqual(at, shamash.transform.position);

        EnemySpawner.spawnBoss = false; // below every boss's unlock difficulty, the first one comes
        PrefsManager.Difficulty = 0f;
        Load(Scenes.Game);
        Assert.NotNull(LastWave().GetComponent<Spinner>());
    }
}
