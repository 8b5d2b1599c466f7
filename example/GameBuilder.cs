// "Scene - Game" built in code as Unity's scene and prefabs hold it: the camera, the level's managers, the
// player's ship, enemies, bosses, pools and effects, and the in-game UI, wired as the game's classes read them.
// The world: the ship flies inside x -4..4, y -2.3..2.3; the camera shows y -2.6..2.6; enemies come from the right.
using System;
using System.Linq;
using Pixelnest.BulletML;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using B = Build;
using R = k.Resources;

public static class GameBuilder
{
    /// <summary>
    /// Given the HUD's score label while BuildUI runs. It is null until Build has run, and each
    /// further Build call replaces it.
    /// </summary>
    public static Text Score;
    /// <summary>
    /// The player ship's Health, assigned only once the ship is built near the end of Build, so it
    /// is null before that.
    /// </summary>
    public static Health Player;

    const int PlayerLayer = 9; // the project's "Player" layer, the only one the Cruiser's laser raycast looks at

    /// <summary>
    /// Builds in a fixed order: level manager and camera rig, effects and pools, enemy prefabs and
    /// the spawner, the player with its parts, the scenery, then the UI. Later blocks use objects
    /// made earlier (pools, the hit and death effects, the bullet prefab, the shock wave), so a
    /// block moved above what it uses gets nothing to wire.
    /// </summary>
    public static void Build()
    {
        // The level first: its Start creates the level that UI_Intro, FirstControlSelect and EnemySpawner read.
        B.Obj("LevelManager").Add<LevelManager>();

        // The rig follows the ship; the camera, its child, shakes around the rig's local origin.
        var rig = B.Obj("Camera Rig");
        // Camera_Control's Start takes the collider's half height off its limit: 0.3 of follow each way.
        Box(rig, 1f, 4.4f);
        // Kept in a local because the ship it follows does not exist yet; shipToTrack is filled in
        // after the player is built.
        var cameraControl = rig.Add<Camera_Control>();
        var camera = B.Obj("Main Camera", rig, "MainCamera");
        // z -10 puts the camera in front of everything else built here, which all sits at z 0.
        camera.transform.localPosition = new Vector3(0f, 0f, -10f);
        camera.Add<Camera>(c => c.orthographicSize = 2.6f);
        camera.Add<PerlinShake>();
        B.Obj("EventSystem").Add<EventSystem>();
        B.Obj("Difficulty").Add<Difficulty>();
        B.Obj("VibrationManager").Add<VibrationManager>();

        // Effects hide themselves when their animation state ends.
        var hit = Hides(B.Prefab("Hit Effect"), 0.3f).gameObject;
        var death = Hides(B.Prefab("Death Effect"), 0.6f).gameObject;
        var buildUp = Hides(B.Prefab("Build Up Effect"), 0.5f).gameObject;

        // A player shot: a 0.2 by 0.08 sprite and trigger box of the same size, a Rigidbody2D of
        // the given mass, and Ammo carrying damage, speed and the hit effect. Only shots built
        // with projectile true get Projectile_Ammo. The fireblast ammo gets none, with speed 0 and
        // mass 0.05.
        GameObject Shot(string name, string tag, float damage, float speed, float mass, bool projectile)
        {
            var go = B.Prefab(name, tag);
            Look(go, 0.2f, 0.08f);
            Box(go, 0.2f, 0.08f);
            go.Add<Rigidbody2D>(rb => rb.mass = mass);
            go.Add<Ammo>(a => { a.ammo_Damage = damage; a.ammo_Speed = speed; a.hitEffect = hit; });
            if (projectile) go.Add<Projectile_Ammo>();
            go.Add<Ammo_Life_Control>();
            return go;
        }
        // Projectile_Ammo's AddForce gives speed x 0.02 / mass units per second: 10 and 12; Fireblast's 20 gives 8.
        var ammo = Shot("Player Ammo", "Player_Ammo", 1f, 500f, 1f, true);
        var overdrive = Shot("Overdrive Ammo", "Player_Ammo", 2f, 600f, 1f, true);
        var fireblastAmmo = Shot("Fireblast - Ammo", "Player_Ammo", 2f, 0f, 0.05f, false);

        var coin = B.Prefab("Coin");
        Look(coin, 0.15f, 0.15f);
        // The 0.25 trigger radius is larger than the 0.15 sprite, so the coin is touched before
        // the ship visibly reaches it.
        coin.Add<CircleCollider2D>(c => { c.radius = 0.25f; c.isTrigger = true; });
        coin.Add<Rigidbody2D>();
        coin.Add<AudioSource>();
        coin.Add<Coin>();

        // Every pooled prefab has to be listed here, because the same Pools object is then handed
        // to the player parts, turrets and Drop. The counts are 20 shots, 10 overdrive, 40
        // fireblast, 10 hits, 5 deaths, 5 build-ups and 20 coins.
        var pools = B.Obj("Pools", tag: "Pools").Add<Pools>(p => p.pools = new[]
        {
            Pool(ammo, 20), Pool(overdrive, 10), Pool(fireblastAmmo, 40), Pool(hit, 10), Pool(death, 5), Pool(buildUp, 5), Pool(coin, 20),
        });

        // Enemy bullets: copies of the bullet prefab each BulletSourceScript is given.
        var bullet = B.Prefab("Enemy Bullet", "Enemy_Ammo");
        Look(bullet, 0.15f, 0.15f);
        // The 0.08 trigger radius is about half the 0.15 sprite, so a bullet has to overlap the
        // ship's box well inside its drawn edge to count.
        bullet.Add<CircleCollider2D>(c => { c.radius = 0.08f; c.isTrigger = true; });
        // Only the hit effect is set, so an enemy bullet's Ammo damage and speed keep the
        // component's own defaults.
        bullet.Add<Ammo>(a => a.hitEffect = hit);
        bullet.Add<BulletScript>();

        // Places a BulletSourceScript at the parent-local x, y and gives it the shared enemy
        // bullet. Without a pattern its xmlFile stays unset. The boss cannons are built that way,
        // with their patterns held in the boss component's own fields.
        BulletSourceScript Gun(GameObject parent, string name, float x, float y, string pattern = null) =>
            Part(name, parent, x, y).Add<BulletSourceScript>(s =>
            {
                s.bulletPrefab = bullet;
                if (pattern != null) s.xmlFile = B.Pattern(pattern);
            });
        // The common enemy body: a trigger box the size of its sprite, a Rigidbody2D, Health that
        // uses the death effect, and a Score value. Both Ship and BossHull start from it.
        GameObject Hull(string name, float hp, int score, float w, float h)
        {
            var go = B.Prefab(name, "Enemy");
            Look(go, w, h);
            Box(go, w, h);
            go.Add<Rigidbody2D>();
            go.Add<Health>(x => { x.health = hp; x.effectOnDeath = death; });
            go.Add<Score>(s => s.score = score);
            return go;
        }
        GameObject Ship(string name, Enemy.Types type, float unlock, float hp, int score, float w, float h, params string[] patterns)
        {
            var go = Hull(name, hp, score, w, h);
            // One gun per pattern on the hull's left edge (x = -w/2), the side facing the player.
            // A single gun sits at y 0. Otherwise y is (i - 0.5) x h x 0.6, so the Frigate Lancer
            // (h 0.6) gets guns at -0.18 and 0.18, and the Cruiser (h 0.8) at -0.24 and 0.24. A
            // third pattern would land at 1.5 x h x 0.6.
            var guns = patterns.Select((p, i) => Gun(go, "Gun " + i, -w / 2f, patterns.Length == 1 ? 0f : (i - 0.5f) * h * 0.6f)).ToArray();
            go.Add<Enemy>(e =>
            {
                e.type = type;
                e.unlockDifficulty = unlock;
                e.buildUpEffect = buildUp;
                e.bulletSource = guns;
                // Lines up index for index with bulletSource, since both come from the same
                // patterns array.
                e.shootingPatterns = patterns.Select(B.Pattern).ToArray();
            });
            return go;
        }
        // An empty formation prefab at height y, with anchors taken from consecutive x, y pairs.
        // The Top Row's 0,0, 0.7,0, 1.4,0 gives three anchors 0.7 apart. xy.Length / 2 is integer
        // division, so an odd trailing value is dropped.
        GameObject Group(string name, float y, float delay, params float[] xy)
        {
            var go = B.Prefab(name);
            go.transform.position = new Vector3(0f, y, 0f);
            go.Add<EnemyPattern>(p =>
            {
                p.spawnDelay = delay;
                p.anchorPoints = Enumerable.Range(0, xy.Length / 2).Select(i => new Vector2(xy[2 * i], xy[2 * i + 1])).ToArray();
            });
            return go;
        }

        // Bosses: health, score, the damage spots that show as health falls, then each one's own parts.
        GameObject BossHull(string name, float unlock, float hp, float w, float h)
        {
            // Every boss hull is worth 5000 points; each Plate adds another 200 of its own.
            var go = Hull(name, hp, 5000, w, h);
            go.Add<Animator>();
            // Three inactive spots on a diagonal. i = 0, 1, 2 give x -w/3, 0, w/3 and y h/4, 0,
            // -h/4, so on the 1 by 1 Spinner they sit at (-0.33, 0.25), (0, 0) and (0.33, -0.25).
            var spots = Enumerable.Range(0, 3).Select(i => Part("Damage Spot " + i, go, (i - 1) * w / 3f, (1 - i) * h / 4f, false)).ToArray();
            foreach (var spot in spots) Look(spot, 0.3f, 0.3f);
            go.Add<Boss>(b => { b.unlockDifficulty = unlock; b.damageSpots = spots; });
            return go;
        }
        // A boss part that takes hits apart from the hull: tagged Enemy, with its own sprite,
        // trigger box, Score 200 and Health. It returns the Health so callers can keep it or go
        // back to the object through .gameObject.
        Health Plate(GameObject boss, string name, float x, float y, float w, float h, float hp, bool invulnerable = false)
        {
            var go = Part(name, boss, x, y);
            go.tag = "Enemy";
            Look(go, w, h);
            Box(go, w, h);
            go.Add<Score>(s => s.score = 200);
            return go.Add<Health>(x => { x.health = hp; x.isInvulnerable = invulnerable; x.effectOnDeath = death; });
        }

        // Unlock thresholds rise by 0.01 per boss in the same order they are listed in s.bosses:
        // Spinner, Skull, Shamash, Gate.
        var spinner = BossHull("Spinner", 0.01f, 30f, 1f, 1f);
        // Centred on the hull, with only Spin on it and no sprite or collider.
        Part("Blades", spinner, 0f, 0f).Add<Spin>();
        spinner.Add<Spinner>(s =>
        {
            // These cannons get no pattern from Gun; the four pattern files below are stored on
            // Spinner itself.
            s.cannonTop = Gun(spinner, "Cannon Top", -0.3f, 0.5f);
            s.cannonBot = Gun(spinner, "Cannon Bot", -0.3f, -0.5f);
            s.spinnerAttack_1 = B.Pattern(R.SPINNER_ATTACK_1);
            s.spinnerTopDown = B.Pattern(R.SPINNER_TOP_DOWN);
            s.spinnerFreeMovementTop = B.Pattern(R.SPINNER_FREE_MOVEMENT_TOP);
            s.spinnerFreeMovementBot = B.Pattern(R.SPINNER_FREE_MOVEMENT_BOT);
        });

        var skull = BossHull("Skull", 0.02f, 40f, 1.2f, 1.2f);
        skull.Add<Skull>(s =>
        {
            s.eyeCannon = Gun(skull, "Eye Cannon", -0.4f, 0.2f);
            s.headCannon = Gun(skull, "Head Cannon", 0f, 0.5f);
            s.jawCannon = Gun(skull, "Jaw Cannon", -0.4f, -0.4f);
            s.skullAttack_1 = B.Pattern(R.SKULL_1);
            s.skullAttack_2 = B.Pattern(R.SKULL_2);
            s.skullAttack_3 = B.Pattern(R.SKULL_3);
        });

        // Shamash's core is behind three armour plates on its left; it can be hurt once they are gone.
        var shamash = BossHull("Shamash", 0.03f, 30f, 0.8f, 0.8f);
        // Has to follow BossHull, because that is where Hull adds the Health this call finds.
        shamash.GetComponent<Health>().isInvulnerable = true;
        // Plates at x -0.7, each 0.55 tall and centred 0.55 apart, so they touch and cover y
        // -0.825 to 0.825, well past the 0.8-tall core's -0.4 to 0.4. Each has 6 health and can be
        // hurt.
        var armor = new[] { -0.55f, 0f, 0.55f }.Select(y => Plate(shamash, "Armor", -0.7f, y, 0.3f, 0.55f, 6f).gameObject).ToArray();
        foreach (var plate in armor) plate.Add<ShamashArmor>();
        shamash.Add<Shamash>(s =>
        {
            s.coreCannon = Gun(shamash, "Core Cannon", -0.2f, 0f);
            s.barrelCannon = Gun(shamash, "Barrel Cannon", -0.5f, 0f);
            s.ShamashAttack_1 = B.Pattern(R.MDA_CIRCULAR_SUN);
            s.ShamashAttack_2 = B.Pattern(R.FWD_AIM);
            // The same three objects the ShamashArmor components were added to.
            s.armorParts = armor;
        });

        // Gate's core is behind a shield on its left; the shield drops while both reactors are down.
        var gate = BossHull("Gate", 0.04f, 30f, 0.6f, 0.8f);
        // Created before Gate's setup so the lambda can give it its sprite through Look.
        var outline = Part("Core Outline", gate, 0f, 0f);
        gate.Add<Gate>(g =>
        {
            // The shield is 1.2 tall at x -0.6, taller than the 0.8 hull, and invulnerable
            // although it has 1 health. The reactors, 1.3 above and below the centre and so
            // outside the hull, are invulnerable too, each with 8 health.
            g.shield = Plate(gate, "Shield", -0.6f, 0f, 0.3f, 1.2f, 1f, true).gameObject;
            g.reactorTopHealth = Plate(gate, "Reactor Top", -0.2f, 1.3f, 0.5f, 0.5f, 8f, true);
            g.reactorBotHealth = Plate(gate, "Reactor Bot", -0.2f, -1.3f, 0.5f, 0.5f, 8f, true);
            g.turretCoreOutline = Look(outline, 0.7f, 0.9f);
            // Color.clear leaves the outline's sprite fully transparent when the boss appears.
            g.turretCoreOutline.color = Color.clear;
            // Top and bottom turrets come in pairs at the same spot (y 1.8 and -1.8), each with
            // its own pattern. The reactor turrets sit on the reactors at y 1.3 and -1.3.
            g.turretTop_1 = Gun(gate, "Turret Top 1", -0.5f, 1.8f, R.GATE_TURRET_TOP);
            g.turretTop_2 = Gun(gate, "Turret Top 2", -0.5f, 1.8f, R.GATE_TURRET_TOP_2);
            g.turretBot_1 = Gun(gate, "Turret Bot 1", -0.5f, -1.8f, R.GATE_TURRET_BOT);
            g.turretBot_2 = Gun(gate, "Turret Bot 2", -0.5f, -1.8f, R.GATE_TURRET_BOT_2);
            g.turretReactorTop = Gun(gate, "Reactor Turret Top", -0.5f, 1.3f, R.GATE_REACTOR);
            g.turretReactorBot = Gun(gate, "Reactor Turret Bot", -0.5f, -1.3f, R.GATE_REACTOR);
            g.turretCore = Gun(gate, "Core Turret", -0.3f, 0f, R.GATE_TURRET_CORE);
            g.turretBody_1 = Gun(gate, "Body Turret 1", -0.4f, 0.7f, R.GATE_TURRET_BODY);
            g.turretBody_2 = Gun(gate, "Body Turret 2", -0.4f, -0.7f, R.GATE_TURRET_BODY);
        });

        // The Cruiser's laser: from its nose it grows left to its length or to the ship, and hurts the ship while it touches.
        GameObject LaserPiece(string name)
        {
            var go = B.Prefab(name, "Enemy_Ammo");
            Look(go, 0.2f, 0.1f);
            return go;
        }
        // One middle prefab is shared by every WithLaser call, while Laser Start and Laser End are
        // new prefabs on each call.
        var laserMiddle = LaserPiece("Laser Middle");
        Box(laserMiddle, 1f, 0.1f);
        laserMiddle.Add<LaserControl>();
        GameObject WithLaser(GameObject ship)
        {
            // 0.6 left of centre, which on the 1.2-wide Cruiser is its left edge.
            var laser = Part("Laser", ship, -0.6f, 0f);
            laser.Add<Rigidbody2D>();
            laser.Add<Laser_Turret_Control>(l =>
            {
                l.shootingPoint = laser.transform;
                l.laserStart = LaserPiece("Laser Start");
                l.laserMiddle = laserMiddle;
                l.laserEnd = LaserPiece("Laser End");
                // 1 << 9 is 512, a mask holding only layer 9, which is why the player object is
                // put on PlayerLayer below.
                l.layerMask = 1 << PlayerLayer;
                l.startLaser = true;
            });
            return ship;
        }

        // Groups start just past the right edge at their own height; anchors are x, y pairs.
        B.Obj("EnemySpawner").Add<EnemySpawner>(s =>
        {
            // With unlock 0, the plain Fighter is the only enemy here available from the start;
            // the Gunner needs 0.02.
            s.fighters = new[]
            {
                Ship("Fighter", Enemy.Types.Fighter, 0f, 2f, 100, 0.5f, 0.35f, R.FIGHTER_1),
                Ship("Fighter Gunner", Enemy.Types.Fighter, 0.02f, 2f, 150, 0.5f, 0.35f, R.FIGHTER_2),
            };
            s.fighterPatterns = new[]
            {
                Group("Fighters Top Row", 1.3f, 0.35f, 0f, 0f, 0.7f, 0f, 1.4f, 0f),
                Group("Fighters Wedge", 0f, 0f, 0f, 0f, 0.6f, 0.6f, 0.6f, -0.6f, 1.2f, 1.2f, 1.2f, -1.2f),
                Group("Fighters Bottom Row", -1.3f, 0.35f, 0f, 0f, 0.7f, 0f, 1.4f, 0f),
            };
            s.frigates = new[]
            {
                Ship("Frigate", Enemy.Types.Frigate, 0.01f, 6f, 300, 0.8f, 0.6f, R.FRIGATE_1),
                Ship("Frigate Lancer", Enemy.Types.Frigate, 0.03f, 6f, 400, 0.8f, 0.6f, R.FRIGATE_2, R.FRIGATE_1),
            };
            s.frigatePatterns = new[]
            {
                Group("Frigates Pair", 0f, 0.5f, 0f, 1.2f, 0f, -1.2f),
                Group("Frigate", 0f, 0f, 0f, 0f),
            };
            // The only ship passed through WithLaser; it also fires two patterns from guns at y
            // ±0.24.
            s.cruisers = new[] { WithLaser(Ship("Cruiser", Enemy.Types.Cruiser, 0.02f, 12f, 600, 1.2f, 0.8f, R.CRUISER_2_1, R.CRUISER_2_2)) };
            s.cruisersPatterns = new[]
            {
                Group("Cruiser", 0f, 0f, 0f, 0f),
                Group("Cruisers Pair", 0f, 1f, 0f, 1.2f, 1.5f, -1.2f),
            };
            s.bosses = new[] { spinner, skull, shamash, gate };
        });

        // The player's ship. Children that touch things on their own get their own Rigidbody2D, so their
        // trigger messages do not reach the ship's Controls.
        var player = B.Obj("Player", tag: "Player");
        // Without this layer the Cruiser's laser mask (512) would never find the ship.
        player.layer = PlayerLayer;
        // x -3 is on the left side of the flight area, away from where enemies enter.
        player.transform.position = new Vector3(-3f, 0f, 0f);
        Look(player, 0.6f, 0.4f);
        // The 0.5 by 0.3 hit box is smaller than the 0.6 by 0.4 sprite, so touches at the drawn
        // edge do not register.
        Box(player, 0.5f, 0.3f);
        player.Add<Rigidbody2D>();
        player.Add<Animator>();
        Player = player.Add<Health>(h => h.health = 3f);
        // PlayerInput is added during Controls' setup and handed straight to it.
        player.Add<Controls>(c => c.playerInput = player.Add<PlayerInput>());
        player.Add<PlayerParts>();
        player.Add<Fireblast>(f => f.pools = pools);
        player.Add<Plasma_Spiral>(p => p.pools = pools);
        // The rig's Camera_Control gets the ship only here, after both exist.
        cameraControl.shipToTrack = player.transform;

        // A rotated gun with Animator, AudioSource and a Shooting Point 0.2 along its local x, so
        // the point turns with it: at 8 degrees it sits about 0.198 forward and 0.028 up. Both
        // player ammo prefabs and the pools go to Turret_Control, the pools through Set under the
        // name "pools".
        GameObject Turret(string name, GameObject parent, float x, float y, float angle, bool active = true)
        {
            var go = Part(name, parent, x, y, active);
            go.transform.localRotation = Quaternion.Euler(0f, 0f, angle);
            go.Add<Animator>();
            go.Add<AudioSource>();
            var point = Part("Shooting Point", go, 0.2f, 0f);
            go.Add<Turret_Control>(t =>
            {
                t.shootingPoint = point.transform;
                t.Ammo = ammo;
                t.Overdrive_Ammo = overdrive;
                t.Set("pools", pools);
            });
            return go;
        }
        var blasters = Part("Blasters", player, 0f, 0f);
        // Only the centre Blaster starts active. Up and Down, at y ±0.12 and turned ±8 degrees,
        // are built inactive.
        blasters.Add<BlastersController>(b => b.blasters = new[]
        {
            Turret("Blaster", blasters, 0.2f, 0f, 0f),
            Turret("Blaster Up", blasters, 0.1f, 0.12f, 8f, false),
            Turret("Blaster Down", blasters, 0.1f, -0.12f, -8f, false),
        });

        // The drones orbit the Joystick, which sits on the ship and moves with the right stick.
        var drones = Part("Drones", player, 0f, 0f);
        var joystick = Part("Joystick", drones, 0f, 0f).transform;
        // Two inactive drones at y 0.4 and -0.4. Each is a Turret, so it carries player ammo and
        // pools, plus a Drone orbiting the Joystick.
        drones.Add<DronesController>(d => d.drones = new[] { 0.4f, -0.4f }.Select(y =>
        {
            var drone = Turret("Drone", drones, 0f, y, 0f, false);
            Look(drone, 0.2f, 0.2f);
            drone.Add<Drone>(x => x.objectToOrbit = joystick);
            return drone;
        }).ToArray());
        drones.Add<RightStickDronController>(r => r.Set("joystick", joystick).Set("maxDistance", 0.5f));

        var orbit = Part("Defenders", player, 0f, 0f);
        orbit.Add<Rigidbody2D>();
        // The defenders orbit this Defenders object itself, which has its own Rigidbody2D.
        orbit.Add<DefendersController>(d =>
        {
            d.objectToOrbit = orbit.transform;
            d.defenders = Enumerable.Range(0, 3).Select(i =>
            {
                // a is 0, 2π/3 and 4π/3 (0, 120 and 240 degrees), so the three inactive defenders
                // start at (0.3, 0), (-0.15, 0.26) and (-0.15, -0.26).
                var a = i * 2f * Mathf.PI / 3f;
                var defender = Part("Defender", orbit, 0.3f * Mathf.Cos(a), 0.3f * Mathf.Sin(a), false);
                defender.tag = "Defender";
                Look(defender, 0.15f, 0.15f);
                defender.Add<CircleCollider2D>(c => { c.radius = 0.08f; c.isTrigger = true; });
                defender.Add<Health>(h => h.health = 1f);
                return defender;
            }).ToArray();
        });

        // The shock wave: SkillController sets its animator's "play" trigger, whose state shows it for half a second;
        // shown, it hurts what it touches.
        var wave = Part("Shock Wave", player, 0f, 0f, false);
        wave.Add<Rigidbody2D>();
        // Radius 3 is larger than the view's 2.6 half-height.
        wave.Add<CircleCollider2D>(c => { c.radius = 3f; c.isTrigger = true; });
        wave.Add<ShockWaveAmmo>();

        // Bonuses drift left, as the level scrolls, until the ship touches them.
        B.Obj("Drop").Add<Drop>(d =>
        {
            // One prefab per Drop_TYPES value, named after it, so a new enum member gets a bonus
            // here with no other change.
            d.bonuses = Enum.GetValues<Drop_Control.Drop_TYPES>().Select(type =>
            {
                var bonus = B.Prefab(type + " Bonus");
                Look(bonus, 0.3f, 0.3f);
                Box(bonus, 0.3f, 0.3f);
                bonus.Add<Rigidbody2D>(rb => rb.velocity = new Vector2(-1f, 0f));
                bonus.Add<Rotation>();
                // Only Nuke waits for difficulty 0.03; every other bonus is unlocked at 0.
                bonus.Add<Drop_Control>(c => { c.type = type; c.unlockDifficulty = type == Drop_Control.Drop_TYPES.Nuke ? 0.03f : 0f; });
                return bonus;
            }).ToArray();
            d.coin = coin;
            d.Set("pools", pools).Set("player", player);
        });

        var background = B.Obj("Background");
        // Adds a ParticleSystem on a new child at the background's origin.
        ParticleSystem Particles(string name) => Part(name, background, 0f, 0f).Add<ParticleSystem>();
        background.Add<BackgroudControl>(b =>
        {
            // Range(1, 3) yields 1, 2 and 3, giving three inactive 20 by 8 backgrounds.
            b.backgrounds = Enumerable.Range(1, 3).Select(i => Part("Background " + i, background, 0f, 0f, false)).ToArray();
            foreach (var go in b.backgrounds) Look(go, 20f, 8f);
            b.Set("particle", Particles("Stars")).Set("particle2", Particles("Dust"));
        });
        var area = B.Obj("Level Area", tag: "LevelArea");
        // The 20 by 8 box is far larger than the camera's view.
        Box(area, 20f, 8f);
        area.Add<LevelArea>(a => { a.levelWidth = 3f; a.levelHeight = 4f; a.levelTime = 120f; });

        var asteroids = B.Obj("Asteroid Area");
        // x 7 is right of the flight area's edge at 4.
        asteroids.transform.position = new Vector3(7f, 0f, 0f);
        asteroids.Add<AsteroidAreaControl>(a =>
        {
            // Two sizes: radius 0.4 and 0.7 give sprites 0.8 and 1.4 across, and 10 x r gives
            // health 4 and 7.
            a.asteroidArray = new[] { 0.4f, 0.7f }.Select(r =>
            {
                var rock = B.Prefab("Asteroid", "Obstacle");
                Look(rock, 2f * r, 2f * r);
                rock.Add<CircleCollider2D>(c => { c.radius = r; c.isTrigger = true; });
                rock.Add<Rigidbody2D>();
                rock.Add<Health>(h => { h.health = 10f * r; h.effectOnDeath = death; });
                rock.Add<Score>(s => s.score = 50);
                rock.Add<Obstacle>(o => { o.rotation = true; o.rotationSpeed = 30f; });
                return rock;
            }).ToArray();
            a.spawnRate = 3f;
            a.minScale = 0.5f;
            a.maxScale = 1.5f;
        });

        var stopTime = B.Obj("Stop Time Effect");
        stopTime.Add<AudioSource>(a => a.loop = true);
        // Besides the looping AudioSource on the object itself, a separate Sound child's
        // AudioSource and a Particles child go in through Set.
        stopTime.Add<StopTimeEffectAnimation>(s => s.Set("source", Part("Sound", stopTime, 0f, 0f).Add<AudioSource>())
            .Set("particle", Part("Particles", stopTime, 0f, 0f).Add<ParticleSystem>()));

        // The Animator goes on its own active child because the wave starts inactive, and Unity
        // does not run an Animator on an inactive object. BuildUI passes it to SkillController as
        // "anim".
        BuildUI(Plays(Part("Shock Wave Clip", player, 0f, 0f), wave, 0.5f));
    }

    // The in-game canvas: HUD, skills, intro and outro, first-run control choice, pause menu with its exit and
    // options panels.
    static void BuildUI(Animator wave)
    {
        var canvas = B.Obj("Canvas");
        // The single Pause_Control every button below calls into.
        var pause = canvas.Add<Pause_Control>();
        var hud = B.Obj("InGame Panel", canvas);
        // Exit, pause and options start hidden. Options sits inside the pause panel, so it shows
        // only while that panel is active.
        var exitPanel = B.Obj("Exit Panel", canvas, active: false);
        var pauseMenu = B.Obj("Pause Panel", canvas, active: false);
        var pauseButtons = B.Obj("Pause Buttons", pauseMenu);
        var options = B.Obj("Options Panel", pauseMenu, active: false);

        // Seven zero digits are the starting text.
        Score = B.Label("Score", hud, "0000000");
        Score.gameObject.Add<Score_Tracker>();
        var lifeIcon = B.Prefab("Life Icon");
        lifeIcon.Add<Image>(i => i.sprite = B.Blank("Life"));
        B.Obj("Lives", hud).Add<Player_HP_Update>(p => p.UI_Life = lifeIcon);
        var note = B.Label("Notification", hud);
        note.gameObject.Add<Animator>();
        note.gameObject.Add<Notification_UI>();

        var skills = B.Obj("Skills", hud);
        var controller = B.Obj("Skill Controller");
        var skill = controller.Add<SkillController>();
        // A button under Skills with a Cooldown label inside it. SkillUI gets the button's image,
        // the label and the button through Set.
        SkillUI Skill(string name, Action use)
        {
            var button = B.Button(name, skills, use);
            var label = B.Label("Cooldown", button.gameObject);
            return button.gameObject.Add<SkillUI>(s => s.Set("cooldownIcon", button.image).Set("cooldownText", label).Set("cooldownButton", button));
        }
        var shockWave = Skill("Shock Wave Skill", () => skill.UseShockWave());
        var slowMotion = Skill("Slow Motion Skill", () => skill.UseSlowMotion());
        // SkillController receives the shock wave Animator built in Build, both skill UIs and
        // their objects, and the Skills parent.
        skill.Set("source", controller.Add<AudioSource>()).Set("anim", wave).Set("shockWave", shockWave).Set("slowMotion", slowMotion)
            .Set("shockWaveGO", shockWave.gameObject).Set("slowMotionGO", slowMotion.gameObject).Set("skillsGO", skills);

        // Pauses first, then swaps the HUD for the pause menu; Resume below undoes these steps in
        // reverse order.
        var pauseButton = B.Button("Pause", hud, () =>
        {
            pause.Pause();
            hud.SetActive(false);
            pauseMenu.SetActive(true);
        });
        pauseButton.gameObject.Add<UI_PauseButton>();
        canvas.Add<OverlayDetetecter>(o => o.Set("pauseBtn", pauseButton).Set("usePause", true));

        var intro = B.Obj("Intro", canvas);
        intro.Add<UI_Intro>(i =>
        {
            i.panel_CinematicEffect = B.Obj("Cinematic Lines", intro).Add<Animator>();
            i.text_IntroText = B.Label("Intro Text", intro);
        });
        var choice = B.Obj("Control Select Panel", canvas);
        choice.Add<FirstControlSelect>(f =>
        {
            f.relative = B.Button("Relative", choice);
            f.absolute = B.Button("Absolute", choice);
        });

        // The pause menu's entries, the exit-confirm and options panels, and the result panel's buttons, each
        // with the highlight KeyInputControlInGame plays on it.
        Button Entry(string name, GameObject parent, Action click = null)
        {
            var button = B.Button(name, parent, click);
            button.gameObject.Add<isSelected>();
            button.gameObject.Clip("AnimColor");
            return button;
        }
        void Resume()
        {
            pauseMenu.SetActive(false);
            hud.SetActive(true);
            pause.Unpause();
        }
        // Swaps pauseButtons for options inside pauseMenu, so the menu itself stays open; Back
        // below swaps them back.
        var optionsButton = Entry("Options", pauseButtons, () => { pauseButtons.SetActive(false); options.SetActive(true); });
        // Hides the whole pause menu and shows exitPanel; ExitWindow gets pauseMenu as panelMenu.
        var exitButton = Entry("Exit", pauseButtons, () => { exitPanel.SetActive(true); pauseMenu.SetActive(false); });
        var restartButton = Entry("Restart", pauseButtons, pause.RestartLevel);
        var resumeButton = Entry("Resume", pauseButtons, Resume);
        resumeButton.gameObject.Add<UI_Button_Back>();

        var exitWindow = exitPanel.Add<ExitWindow>(e => e.panelMenu = pauseMenu);
        // Yes gets no click action here; it carries UI_Button_LoadMainMenu instead.
        var yes = exitWindow.buttonYes = Entry("Yes", exitPanel);
        yes.gameObject.Add<UI_Button_LoadMainMenu>();
        var no = exitWindow.buttonNo = Entry("No", exitPanel, exitWindow.NoB);
        no.gameObject.Add<UI_Button_Back>();

        // An options entry with an Icon child; the window T gets that icon and the On and Off
        // sprites through Set.
        Button Toggle<T>(string name) where T : MonoBehaviour
        {
            var entry = Entry(name, options);
            var icon = B.Obj("Icon", entry.gameObject).Add<Image>();
            entry.gameObject.Add<T>().Set("activeIcon", icon).Set("active", B.Blank("On")).Set("inactive", B.Blank("Off"));
            return entry;
        }
        var ost = Toggle<OST_Window>("Music");
        var sfx = Toggle<SFX_Window>("Sound");
        var back = Entry("Back", options, () => { pauseButtons.SetActive(true); options.SetActive(false); });
        back.gameObject.Add<UI_Button_Back>();

        var outro = B.Obj("Outro", canvas);
        var statistics = B.Obj("Statistics Panel", outro, active: false);
        var finish = B.Label("Finish State", statistics);
        finish.gameObject.Add<TextStyle>();
        var restartEnd = Entry("Restart", statistics, pause.RestartLevel);
        var next = Entry("Next", statistics);
        // Next is made without a click action, then gets LoadLvl from the LoadLevel added to it.
        next.onClick.AddListener(next.gameObject.Add<LoadLevel>().LoadLvl);
        outro.Add<UI_Outro>(u => u.Set("panelStatistics", statistics).Set("panelIngame", hud).Set("textFinishState", finish)
            .Set("textNextButton", B.Label("Label", next.gameObject)).Set("nextButton", next.gameObject));

        canvas.Add<KeyInputControlInGame>(k =>
        {
            k.isInput = true;
            k.pauseControl = pause;
            k.inGamePanels = new[] { exitPanel, options, hud, pauseMenu, pauseButtons };
            // Same order as created: options, exit, restart, resume.
            k.inGameButtons = new[] { optionsButton, exitButton, restartButton, resumeButton };
            k.inGameExitButtons = new[] { yes, no };
            k.OptionPanels = new[] { ost.gameObject, sfx.gameObject, back.gameObject };
            k.inLvlEndButtons = new[] { restartEnd.gameObject, next.gameObject };
            // Index 1 is Next, so the result panel opens with Next highlighted rather than
            // Restart.
            k.buttonLvlEnd = 1;
            k.selected = Color.yellow;
            k.pressed = Color.green;
            k.unSelected = Color.white;
            // Each panel opens with the entry its index starts on highlighted.
            k.inGameButtons[k.button].image.color = k.inGameExitButtons[k.buttonExit].image.color = k.selected;
            k.inLvlEndButtons[k.buttonLvlEnd].GetComponent<Image>().color = k.selected;
        });
    }

    static GameObject Part(string name, GameObject parent, float x, float y, bool active = true)
    {
        var go = B.Obj(name, parent, active: active);
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    static SpriteRenderer Look(GameObject go, float w, float h) => go.Add<SpriteRenderer>(r => r.sprite = B.Blank(go.name, w, h));

    static BoxCollider2D Box(GameObject go, float w, float h) => go.Add<BoxCollider2D>(c => { c.size = new Vector2(w, h); c.isTrigger = true; });

    // An Animator whose state, when it has run its length, hides the object (an ExplosionBehavior on it).
    static Animator Hides(GameObject go, float length)
    {
        var end = ScriptableObject.CreateInstance<ExplosionBehavior>();
        end.gameObject = go;
        return go.Add<Animator>(a => { a.stateLength = length; a.behaviours.Add(end); });
    }

    // An Animator whose "play" state shows the object for its length, then hides it: the clip Unity's controller holds.
    static Animator Plays(GameObject owner, GameObject go, float length)
    {
        var show = ScriptableObject.CreateInstance<Shows>();
        show.target = go;
        var end = ScriptableObject.CreateInstance<ExplosionBehavior>();
        end.gameObject = go;
        return owner.Add<Animator>(a => { a.stateTrigger = "play"; a.stateLength = length; a.behaviours.Add(show); a.behaviours.Add(end); });
    }

    class Shows : StateMachineBehaviour
    {
        public GameObject target;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => target.SetActive(true);
    }

    static Pools.Pool Pool(GameObject prefab, int count) => new Pools.Pool { prefab = prefab, count = count };
}
