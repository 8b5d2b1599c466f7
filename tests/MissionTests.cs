using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests : GameTest
{
    static Level.LevelStates State => LevelEvents.RequestLevelState();

    static Transform[] Pooled(string name)
    {
        var pools = GameObject.FindGameObjectWithTag("Pools").transform;
        return Enumerable.Range(0, pools.childCount).Select(pools.GetChild)
            .Where(c => c.gameObject.activeSelf && c.name == name + "(Clone)").ToArray();
    }

    static void PointAt(Vector3 world)
    {
        var v = Camera.main.WorldToViewportPoint(world);
        InputSim.SetPointer(new Vector2(v.x * 1920f, v.y * 1080f));
    }

    static T Spawn<T>(GameObject prefab, Vector3 at) where T : Component
    {
        var copy = UnityEngine.Object.Instantiate(prefab, at, Quaternion.identity);
        Engine.Frame();
        return copy.GetComponent<T>();
    }

    static Text FinishText()
    {
        var outro = UnityEngine.Object.FindObjectOfType<UI_Outro>();
        return Field<Text>(outro, "textFinishState");
    }

    // A first run waits on the control choice, whose click starts the level once; a level of Difficulty x 100 + 30 waves;
    // its caption, then the waves; the boss once the waves are used up and every spawned enemy is gone; its death wins,
    // raises and saves the difficulty and shows "Mission.1.Complete".
    [Fact]
    public void Job12_LevelFlow()
    {
        PrefsManager.ControlsSelected = false;
        int starts = 0;
        Action<Level.LevelStates> count = state => starts += state == Level.LevelStates.start ? 1 : 0;
        LevelEvents.OnStateUpdate += count;
        Load(Scenes.Game);
        Assert.Equal(31, level.wavesLeft);
        Wait(5f);
        Assert.Equal(Level.LevelStates.initializing, State);
        Click(UnityEngine.Object.FindObjectOfType<FirstControlSelect>().relative);
        Assert.Equal(Controls.Type.Relative, PrefsManager.Control);
        Assert.True(PrefsManager.ControlsSelected);
        var caption = UnityEngine.Object.FindObjectOfType<UI_Intro>().text_IntroText;
        Until(() => caption.text == "Mission.1.Start", 3f);
        Assert.Equal(Level.LevelStates.start, State);
        Until(() => State == Level.LevelStates.waves, 3f);
        Assert.False(caption.gameObject.activeSelf);
        // One wave left, to keep the game time short.
        level.wavesLeft = 1;
        Until(() => State == Level.LevelStates.boss, 30f);
        Assert.True(level.wavesLeft <= 0);
        Assert.Null(UnityEngine.Object.FindObjectOfType<Enemy>());
        Until(() => State == Level.LevelStates.end, 50f);
        Assert.Equal(0.02f, PrefsManager.Difficulty, 4);
        Assert.Contains("f\tDifficulty\t2", File.ReadAllLines(Path.Combine(folder, "PlayerPrefs.txt")));
        Wait(3.5f);
        Assert.True(FinishText().gameObject.activeInHierarchy);
        Assert.Equal("Mission.1.Complete", FinishText().text);
        LevelEvents.OnStateUpdate -= count;
        Assert.Equal(1, starts);
    }

    // The result panel opens with Next highlighted; the arrows move the highlight to Restart and back; Return on either
    // loads the mission.
    [Fact]
    public void Job13_LevelEndKeys()
    {
        Load(Scenes.Game);
        for (int round = 0; round < 2; round++)
        {
            Until(() => State == Level.LevelStates.waves, 5f);
            GameBuilder.Player.TakeDamage(3f);
            Wait(2.5f);
            var keys = UnityEngine.Object.FindObjectOfType<KeyInputControlInGame>();
            Image restart = keys.inLvlEndButtons[0].GetComponent<Image>(), next = keys.inLvlEndButtons[1].GetComponent<Image>();
            Assert.Equal(Color.yellow, next.color);
            Press(KeyCode.RightArrow);
            Assert.Equal(Color.yellow, restart.color);
            Assert.Equal(Color.white, next.color);
            if (round == 1)
            {
                Press(KeyCode.LeftArrow);
                Assert.Equal(Color.white, restart.color);
                Assert.Equal(Color.yellow, next.color);
            }
            var ended = level;
            Press(KeyCode.Return);
            Engine.Frame();
            Assert.NotSame(ended, level);
            Assert.Equal(Level.LevelStates.start, State);
            Assert.False(FinishText().gameObject.activeInHierarchy);
        }
        // A mouse click on Next: the next mission does not start at its level end.
        Until(() => State == Level.LevelStates.waves, 5f);
        GameBuilder.Player.TakeDamage(3f);
        Wait(2.5f);
        Click(UnityEngine.Object.FindObjectOfType<LoadLevel>());
        Engine.Frame();
        Assert.Equal(Level.LevelStates.start, State);
        Assert.False(KeyInputControlInGame.IsLevelEnd);
    }

    // The ship follows the pointer on PC and the stick offsets on a pad inside its box, stopping when the stick is let go; the camera follows within its
    // limit; 3 + Armor lives with an icon each; ramming an enemy costs one and blinks; the last life ends the level.
    [Fact]
    public void Job14_PlayerShip()
    {
        PrefsManager.SetInt("Armor", 1);
        Load(Scenes.Game);
        var ship = GameBuilder.Player;
        var lives = UnityEngine.Object.FindObjectOfType<Player_HP_Update>().transform;
        Assert.Equal(4f, ship.health);
        Assert.Equal(4, lives.childCount);
        Enemy enemy = null;
        Until(() => (enemy = UnityEngine.Object.FindObjectOfType<Enemy>()) != null, 6f);
        // Rammed within a second, before the first enemy can fire.
        Until(() =>
        {
            PointAt(enemy.transform.position);
            return ship.health < 4f;
        }, 1f);
        Engine.Frame();
        Assert.Equal(3f, ship.health);
        Assert.Equal(3, lives.childCount);
        Assert.False(ship.GetComponent<Collider2D>().enabled);
        Assert.Equal(0.5f, ship.GetComponent<SpriteRenderer>().color.a);

        InputSim.SetPointer(new Vector2(1920f, 1080f));
        Wait(1.5f);
        Near(new Vector3(4f, 2.3f, 0f), ship.transform.position);
        Assert.Equal(0.3f, Camera.main.transform.position.y, 3);
        InputSim.SwitchDevice("XBOX");
        InputSim.SetStick("leftStick", new Vector2(-1f, -1f));
        Wait(0.5f);
        Assert.Equal(4f - 2.5f / Mathf.Sqrt(2f), ship.transform.position.x, 1);
        InputSim.SetStick("leftStick", Vector2.zero); // let go: the ship stops
        var held = ship.transform.position;
        Wait(0.5f);
        Near(held, ship.transform.position);
        InputSim.SetStick("leftStick", new Vector2(-1f, -1f));
        Wait(3f);
        Near(new Vector3(-4f, -2.3f, 0f), ship.transform.position);
        Assert.Equal(-0.3f, Camera.main.transform.position.y, 3);

        InputSim.SwitchDevice("PC");
        for (int life = 2; life >= 0; life--)
        {
            Until(() =>
            {
                var next = UnityEngine.Object.FindObjectOfType<Enemy>();
                if (next) PointAt(next.transform.position);
                return ship.health == life;
            }, 20f);
            Engine.Frame();
            Assert.Equal(life, lives.childCount);
        }
        Assert.False(ship.gameObject.activeSelf);
        Assert.Equal(Level.LevelStates.end, State);
    }

    // MainGun 2 gives three blasters; pooled shots fly from the waves on, not before, one a round of a volley; a hit hurts
    // the enemy and shows a pooled hit effect. A Cruiser's laser grows left to its 10 units or to the ship, and hurts it
    // from the waves on; its end piece goes when it stops.
    [Fact]
    public void Job15_PlayerWeapons()
    {
        PrefsManager.SetInt("MainGun", 2);
        Load(Scenes.Game);
        var blasters = UnityEngine.Object.FindObjectOfType<BlastersController>().blasters;
        Assert.All(blasters, b => Assert.True(b.activeSelf));
        foreach (var turret in blasters.Select(b => b.GetComponent<Turret_Control>()))
            (turret.ammoPerShot, turret.delayPerAmmo) = (2, 0f); // volleys of two at once
        var cruiser = UnityEngine.Object.FindObjectOfType<EnemySpawner>().cruisers[0];
        GameObject Beam(float y) => Field<GameObject>(Spawn<Enemy>(cruiser, new Vector3(2.6f, y, 0f)).GetComponentInChildren<Laser_Turret_Control>(), "middle");
        GameObject past = Beam(1f), atShip = Beam(0f);
        Wait(1.5f);
        Assert.Empty(Pooled("Player Ammo"));
        Assert.Equal(-10f, past.transform.localScale.x, 0);
        Assert.Equal(-4.75f, atShip.transform.localScale.x, 1); // from its nose at x 2 to the ship's box at -2.75
        var laser = atShip.transform.parent.GetComponent<Laser_Turret_Control>();
        var end = Field<GameObject>(laser, "end");
        Assert.NotNull(end);
        laser.startLaser = false; // the end piece goes with the beam, which then grows again
        Engine.Frame();
        Assert.True(end == null);
        laser.startLaser = true;
        Assert.Equal(3f, GameBuilder.Player.health);
        Until(() => State == Level.LevelStates.waves, 5f);
        Wait(0.1f);
        Assert.Equal(6, Pooled("Player Ammo").Length);
        Assert.Equal(2f, GameBuilder.Player.health);
        Enemy target = null;
        Until(() => (target = UnityEngine.Object.FindObjectOfType<Enemy>()) != null, 5f);
        var health = target.GetComponent<Health>();
        float full = health.health;
        Until(() =>
        {
            PointAt(new Vector3(-3f, target.transform.position.y, 0f));
            return health.health < full;
        }, 5f);
        Assert.True(Pooled("Hit Effect").Length > 0);
    }

    // Two saved drones and two defenders show and orbit the moving ship, the drones round the right stick's point; a lost
    // level hides the drones.
    [Fact]
    public void Job16_DronesAndDefenders()
    {
        PrefsManager.SetInt("Drones", 2);
        PrefsManager.SetInt("Defenders", 2);
        Load(Scenes.Game);
        var ship = GameBuilder.Player.transform;
        var drones = UnityEngine.Object.FindObjectOfType<DronesController>().drones;
        var defenders = UnityEngine.Object.FindObjectOfType<DefendersController>().defenders;
        Assert.All(drones, d => Assert.True(d.activeSelf));
        Assert.Equal(new[] { true, true, false }, defenders.Select(d => d.activeSelf));
        Until(() => State == Level.LevelStates.waves, 5f);
        InputSim.SetPointer(new Vector2(960f, 900f));
        Wait(1f);
        var before = defenders[0].transform.position - ship.position;
        Wait(0.25f);
        var after = defenders[0].transform.position - ship.position;
        Assert.Equal(0.3f, after.magnitude, 2);
        Assert.InRange(Vector3.Distance(before, after), 0.3f, 0.45f);
        Assert.All(drones, d => Assert.Equal(0.3f, (d.transform.position - ship.position).magnitude, 2));
        // On a pad the drones orbit where the right stick points, half a unit from the ship at full tilt.
        InputSim.SwitchDevice("XBOX");
        InputSim.SetStick("rightStick", new Vector2(1f, 0f));
        Wait(2f);
        Assert.All(drones, d => Assert.Equal(0.3f, (d.transform.position - ship.position - new Vector3(0.5f, 0f, 0f)).magnitude, 2));
        InputSim.SetStick("rightStick", Vector2.zero); // let go: back round the ship
        Wait(1f);
        Assert.All(drones, d => Assert.Equal(0.3f, (d.transform.position - ship.position).magnitude, 2));
        GameBuilder.Player.TakeDamage(3f);
        Engine.Frame();
        Assert.All(drones, d => Assert.False(d.activeSelf));
    }

    // At difficulty 0.05 an enemy has 1.5 times its health; once on screen it winds up and fires; it faces its motion;
    // leaving the screen counts it destroyed with no drop, score or kill; a kill adds score and a saved kill.
    [Fact]
    public void Job17_Enemies()
    {
        PrefsManager.Difficulty = 0.05f;
        Load(Scenes.Game);
        InputSim.SetPointer(Vector2.zero);
        Enemy enemy = null;
        Until(() => (enemy = UnityEngine.Object.FindObjectOfType<Enemy>()) != null, 5f);
        var health = enemy.GetComponent<Health>();
        Engine.Frame();
        Assert.Equal(health.baseHealth * 1.5f, health.health, 4);
        Until(() => Enumerable.Range(0, enemy.transform.childCount).Select(enemy.transform.GetChild)
            .Any(c => c.name == "Build Up Effect(Clone)" && c.gameObject.activeSelf), 3f);
        Assert.Null(GameObject.FindGameObjectWithTag("Enemy_Ammo"));
        Until(() => GameObject.FindGameObjectWithTag("Enemy_Ammo") != null, 1f);
        enemy.GetComponent<Rigidbody2D>().velocity = new Vector2(-3f, -3f);
        Wait(0.1f);
        Assert.Equal(45f, enemy.transform.eulerAngles.z, 1);
        Until(() => !enemy.gameObject.activeSelf, 5f);
        Assert.True(health.health > 0f);
        Assert.True(level.enemiesDestroyed > 0);
        Assert.Empty(Pooled("Coin"));
        Assert.Equal(0, PrefsManager.Kills);
        Assert.Equal("0000000", GameBuilder.Score.text);
        Until(() =>
        {
            var next = UnityEngine.Object.FindObjectOfType<Enemy>();
            if (next) PointAt(new Vector3(-3f, next.transform.position.y, 0f));
            return PrefsManager.Kills > 0;
        }, 20f);
        Assert.NotEqual("0000000", GameBuilder.Score.text);
    }

    // A killed fighter drops two coins that scatter round the wreck and drift left; touching them adds to Coins and TotalCoins;
    // a boss's coins count when they reach the ship.
    [Fact]
    public void Job18_DropsAndCoins()
    {
        Load(Scenes.Game);
        Enemy enemy = null;
        Until(() => (enemy = UnityEngine.Object.FindObjectOfType<Enemy>()) != null, 5f);
        Until(() =>
        {
            PointAt(new Vector3(-3f, enemy.transform.position.y, 0f));
            return enemy.GetComponent<Health>().health <= 0f;
        }, 10f);
        var coins = Pooled("Coin");
        Assert.Equal(2, coins.Length);
        Wait(0.2f);
        Assert.All(coins, c => Assert.InRange(Vector3.Distance(c.position, enemy.transform.position), 0f, 0.36f));
        Assert.True(Vector3.Distance(coins[0].position, coins[1].position) > 0.01f);
        var x = coins.Select(c => c.position.x).ToArray();
        Wait(0.5f);
        Assert.All(coins.Select((c, i) => x[i] - c.position.x), dx => Assert.InRange(dx, 0.03f, 0.2f));
        for (int i = 0; i < 2; i++)
            Until(() =>
            {
                PointAt(coins[i].position);
                return PrefsManager.Coins > i;
            }, 3f);
        Until(() => !coins[1].gameObject.activeSelf, 1f);
        Assert.Equal(PrefsManager.Coins, PrefsManager.TotalCoins);
        // A boss's 40 coins fly into the ship and count once each.
        int picked = 0, before = PrefsManager.Coins;
        Action<int> pick = amount => picked += amount;
        LevelEvents.OnCoinPickUp += pick;
        Spawn<Health>(UnityEngine.Object.FindObjectOfType<EnemySpawner>().bosses[0], new Vector3(2f, 0f, 0f)).TakeDamage(1000f);
        Until(() => picked >= 40, 3f);
        LevelEvents.OnCoinPickUp -= pick;
        Assert.Equal(40, picked);
        Assert.Equal(before + 40, PrefsManager.Coins);
        Assert.Equal(PrefsManager.Coins, PrefsManager.TotalCoins);
    }

    // Difficulty 0.03 gives 33 waves; the level stays in waves while waves are left or a spawned enemy lives; the boss
    // whose unlock difficulty matches, Shamash, comes.
    [Fact]
    public void Rules_DifficultyAndWaves()
    {
        PrefsManager.Difficulty = 0.03f;
        Load(Scenes.Game);
        Assert.Equal(33, level.wavesLeft);
        Until(() => level.enemiesSpawned > 0, 5f);
        var nuke = UnityEngine.Object.FindObjectOfType<Drop>().bonuses[(int)Drop_Control.Drop_TYPES.Nuke];
        UnityEngine.Object.Instantiate(nuke, GameBuilder.Player.transform.position, Quaternion.identity);
        Until(() => level.enemiesDestroyed == level.enemiesSpawned, 0.1f);
        Assert.Equal(Level.LevelStates.waves, State);
        level.wavesLeft = 1;
        bool enemiesLeft = false;
        Until(() =>
        {
            if (level.wavesLeft <= 0 && UnityEngine.Object.FindObjectOfType<Enemy>())
                enemiesLeft = State == Level.LevelStates.waves;
            return State == Level.LevelStates.boss;
        }, 30f);
        Assert.True(enemiesLeft);
        Assert.Null(UnityEngine.Object.FindObjectOfType<Enemy>());
        Engine.Frame();
        Assert.Equal("Shamash(Clone)", UnityEngine.Object.FindObjectOfType<Boss>().name);
    }

    // A lost level keeps the difficulty, shows "Fail", and its restart brings back the boss picked at random before.
    [Fact]
    public void Rules_LossKeepsDifficultyAndBoss()
    {
        PrefsManager.Difficulty = 0.05f;
        Load(Scenes.Game);
        string boss = null;
        for (int round = 0; round < 2; round++)
        {
            level.wavesLeft = 1;
            Until(() => State == Level.LevelStates.boss, 30f);
            Engine.Frame();
            var name = UnityEngine.Object.FindObjectOfType<Boss>().name;
            Assert.Equal(boss ?? name, name);
            boss = name;
            GameBuilder.Player.TakeDamage(3f);
            Wait(3.5f);
            Assert.Equal(0.05f, PrefsManager.Difficulty, 4);
            Assert.Equal("Mission.5.Fail", FinishText().text);
            Press(KeyCode.Return);
            Engine.Frame();
        }
    }

    // With every kill dropping, bonuses above the difficulty (Nuke from 0.03) and the shield without defenders never
    // come; fighters, frigates, cruisers and bosses drop 2, 5, 10 and 40 coins.
    [Fact]
    public void Rules_DropsByUnlockDifficulty()
    {
        foreach (var (difficulty, defenders) in new[] { (0.02f, 0), (0.03f, 1) })
        {
            PrefsManager.Difficulty = difficulty;
            PrefsManager.SetInt("Defenders", defenders);
            Load(Scenes.Game);
            var drop = UnityEngine.Object.FindObjectOfType<Drop>();
            drop.Set("dropChance", 100);
            var spawner = UnityEngine.Object.FindObjectOfType<EnemySpawner>();
            var dropped = new List<Drop_Control.Drop_TYPES>();
            int Kill(GameObject prefab)
            {
                var health = Spawn<Health>(prefab, new Vector3(1f, 0f, 0f));
                int coins = Pooled("Coin").Length;
                health.TakeDamage(1000f);
                var bonus = UnityEngine.Object.FindObjectOfType<Drop_Control>();
                if (bonus)
                {
                    dropped.Add(bonus.type);
                    bonus.gameObject.SetActive(false);
                }
                return Pooled("Coin").Length - coins;
            }
            for (int i = 0; i < 30; i++)
                Assert.Equal(2, Kill(spawner.fighters[0]));
            Assert.True(defenders > 0 ? dropped.Count == 30 : dropped.Count < 30);
            Assert.Equal(difficulty >= 0.03f, dropped.Contains(Drop_Control.Drop_TYPES.Nuke));
            Assert.Equal(defenders > 0, dropped.Contains(Drop_Control.Drop_TYPES.ShieldRestore));
            Assert.Contains(Drop_Control.Drop_TYPES.Fireblast, dropped);
            if (defenders > 0)
            {
                Assert.Equal(5, Kill(spawner.frigates[0]));
                Assert.Equal(10, Kill(spawner.cruisers[0]));
                Assert.Equal(40, Kill(spawner.bosses[0]));
            }
        }
    }

    // The ship is hurt only in waves or the boss fight, and a hit makes it untouchable for 2 s; enemies get difficulty-scaled
    // health, the ship not; a dead enemy hit again in the same frame counts one kill, one score and one drop.
    [Fact]
    public void Rules_DamageAndInvulnerability()
    {
        PrefsManager.Difficulty = 0.05f;
        Load(Scenes.Game);
        var ship = GameBuilder.Player;
        var spawner = UnityEngine.Object.FindObjectOfType<EnemySpawner>();
        ship.TakeDamage(1f);
        Assert.Equal(3f, ship.health);
        Until(() => State == Level.LevelStates.waves, 5f);
        ship.TakeDamage(1f);
        Assert.Equal(2f, ship.health);
        var rammer = Spawn<Health>(spawner.frigates[0], ship.transform.position);
        Assert.Equal(9f, rammer.health);
        Wait(1.9f);
        Assert.Equal(2f, ship.health);
        Wait(0.2f);
        Assert.Equal(1f, ship.health);

        var hit = Spawn<Health>(spawner.fighters[0], new Vector3(2f, 2f, 0f));
        var kills = PrefsManager.Kills;
        var destroyed = level.enemiesDestroyed;
        var score = int.Parse(GameBuilder.Score.text);
        int coins = Pooled("Coin").Length;
        hit.TakeDamage(5f);
        hit.TakeDamage(5f);
        Assert.Equal(kills + 1, PrefsManager.Kills);
        Assert.Equal(destroyed + 1, level.enemiesDestroyed);
        Assert.Equal(score + 100, int.Parse(GameBuilder.Score.text));
        Assert.Equal(coins + 2, Pooled("Coin").Length);

        Spawn<Health>(spawner.bosses[0], new Vector3(2f, 0f, 0f)).TakeDamage(1000f);
        Assert.Equal(Level.LevelStates.end, State);
        ship.TakeDamage(1f);
        Assert.Equal(1f, ship.health);
    }
}
