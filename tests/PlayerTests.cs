/*
 * Exercises the player tank and combat code: spawning with bought upgrades, driving and aiming
 * from CrossPlatformInputManager, five gun types, bullets, rockets and lasers, damage rules,
 * player health and the HUD. Tests register prefabs through Builders and EngineHost, build a
 * scene, step frames with Tick and read results from components, from clones counted by tag, and
 * from the SoundManager's played clips. Much of the state travels over Messenger string channels
 * such as "pl1_hp", "TxR" and "EHP". Tests add listeners before spawning to observe the game, and
 * they broadcast on the same channels to drive the HUD managers. The timing comments treat a tick
 * as 0.02 s.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// Jobs 12-17: player spawn, driving and aiming, guns, projectiles and damage, player health, HUD.
public class PlayerTests : GameTest
{
    // The level with a PlayerCreator at the given place; returns the spawned tank.
    static GameObject Spawn(Vector3 at = default, System.Action scene = null)
    {
        // The optional scene callback runs before the level and the creator, so objects it adds
        // already exist when the player spawns.
        EngineHost.Build(() =>
        {
            scene?.Invoke();
            Builders.Level();
            GameObject creator = Go("PlayerCreator");
            creator.transform.position = at;
            creator.AddComponent<PlayerCreator>();
        });
        // The spawned tank is expected as the first child of Level/Player.
        return GameObject.Find("Level").transform.Find("Player").GetChild(0).gameObject;
    }

    // A prefab with a sprite (muzzle flash, exhaust, explosion), tagged so its clones can be counted.
    static GameObject Fx(string tag)
    {
        // The tag is set on the prefab so every clone keeps it and can be counted with All.
        GameObject fx = EngineHost.NewPrefab(tag);
        fx.tag = tag;
        fx.AddComponent<SpriteRenderer>().sprite = Builders.Sprite;
        return fx;
    }

    /// <summary>
    /// FindGameObjectsWithTag returns only active objects, which is why tests deactivate old
    /// bullets instead of destroying them.
    /// </summary>
    static GameObject[] All(string tag) => GameObject.FindGameObjectsWithTag(tag);

    /// <summary>
    /// Counts plays of one clip by name on the SoundManager's first AudioSource.
    /// </summary>
    static int Played(string clip) => Singleton<SoundManager>.Instance.GetComponent<AudioSource>().playedClips.Count(c => c.name == clip);

    static void Near(Vector3 want, Vector3 got, float eps = 0.01f) => Assert.True(Vector3.Distance(want, got) < eps, $"{want} != {got}");

    static List<float> Hits(DamageScript ds)
    {
        var hits = new List<float>();
        // Records only the damage amount of each DelegateOnDamage call, in order; the list fills
        // as hits happen.
        ds.DelegateOnDamage += (d, t, td) => hits.Add(d);
        return hits;
    }

    [Fact]
    public void Job12_PlayerSpawn()
    {
        Builders.PlayerTank();
        Transform cam = null;
        // The listener captures the transform sent on "SetTrsfToCam", which must be the spawned
        // tank's own transform.
        Messenger<Transform>.AddListener("SetTrsfToCam", t => cam = t);
        GameObject tank = Spawn(new Vector3(3, 2, 0));
        Tick();
        Assert.Equal("Tank_1(Clone)", tank.name);
        Assert.Equal(new Vector3(3, 2, 0), tank.transform.position);
        Assert.Same(tank.transform, cam);
        var stats = tank.GetComponent<PlayerStatsScript>();
        // The base tank starts with 8 of 8 health, 4 maximum armor and no armor.
        Assert.Equal(new[] { 8f, 8f, 4f, 0f }, new[] { stats.MaxHealth, stats.Health, stats.MaxArmor, stats.Armor });
        Assert.Equal(560f, tank.GetComponent<TankControllerScript>().BaseSpeed);
        var gun = tank.transform.Find("turret/gun").GetComponent<GunScript>();
        Assert.Equal(0.8f, gun.ShootingRate);
        Assert.Equal(6, gun.Damage);
    }

    [Fact]
    public void PlayerCreator_AppliesBoughtUpgrades()
    {
        Builders.PlayerTank(2);
        PlayerPrefs.SetInt("TANK_SELECTED", 2);
        // Upgrade levels are saved per tank as "Tank_2_buy" + stat name and are read by
        // PlayerCreator for the selected tank.
        foreach (var (key, level) in new[] { ("health", 2), ("armor", 1), ("damage", 1), ("speed", 1), ("reload", 2) })
            PlayerPrefs.SetInt("Tank_2_buy" + key, level);
        GameObject tank = Spawn();
        var stats = tank.GetComponent<PlayerStatsScript>();
        var gun = tank.transform.Find("turret/gun").GetComponent<AbstractGunScript>();
        // Hunter: HP 12 + 2 x 25 %, armor 8 + 25 %, damage 9 + 25 %, speed 14 + 15 %, reload 7 - 2/8.
        Assert.Equal(new[] { 18f, 18f, 10f }, new[] { stats.MaxHealth, stats.Health, stats.MaxArmor });
        // 9 plus 25 % is 11.25, asserted here as 11.
        Assert.Equal(11, gun.Damage);
        Assert.Equal(0.5f, gun.ShootingRate);
        Assert.Equal(560f, tank.GetComponent<TankControllerScript>().BaseSpeed);
    }

    [Fact]
    public void Job13_DrivingAndAiming()
    {
        // A huge turret turn speed lets the turret reach each target within the ticks waited.
        Builders.PlayerTank().GetComponent<TankControllerScript>().RotateTurretSpeed = 100000;
        GameObject child = null;
        Toggle auto = null;
        GameObject tank = Spawn(default, () =>
        {
            Go("Main Camera").AddComponent<Camera>().tag = "MainCamera";
            Builders.Building(new Vector3(-4, 0, 0));
            GameObject rig = Go("MobileControlRig");
            rig.AddComponent<MobileControlRig>();
            child = Go("AShot1", rig);
            child.SetActive(false);
            child.AddComponent<Image>();
            auto = child.AddComponent<Toggle>();
            ToggleHandler handler = child.AddComponent<ToggleHandler>();
            handler.Name = "AShot1";
            auto.onValueChanged.AddListener(on => handler.SetToogle());
        });
        // The auto-aim toggle object is inactive in the scene but active after spawn.
        Assert.True(child.activeSelf);
        Transform turret = tank.transform.Find("turret");
        // AShot1 is held from the toggle's Start: the turret turns to the enemy in sight.
        Tick(20);
        // The only target is the building at (-4, 0), so the turret points straight along -x.
        Near(new Vector3(-1, 0, 0), turret.up);

        // Switching the toggle on and back off releases the held auto-aim before the tap.
        auto.isOn = true;
        auto.isOn = false;
        // A tap at world (3, 3).
        CrossPlatformInputManager.mousePosition = new Vector3(640 + 3 * 72, 360 + 3 * 72, 0);
        CrossPlatformInputManager.SetButtonDown("Comm");
        Tick(20);
        // The turret faces (3, 3) normalized, about 0.7071 on each axis.
        Near(new Vector3(0.7071f, 0.7071f, 0), turret.up);

        // Two ticks of turret axis followed by a release leave the turret facing +x.
        CrossPlatformInputManager.SetAxis("HTurret", 1);
        Tick(2);
        CrossPlatformInputManager.SetAxis("HTurret", 0);
        Tick(20);
        Near(Vector3.right, turret.up);

        // A Fire1 press fires from the current gun within one frame.
        CrossPlatformInputManager.SetButtonDown("Fire1");
        Tick();
        Assert.NotNull(GameObject.Find("Bullet(Clone)"));

        // Steering right for 60 ticks turns the hull to face +x and drives it past x = 1.
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        Tick(60);
        Near(Vector3.right, tank.transform.up);
        Assert.True(tank.transform.position.x > 1);
    }

    [Fact]
    public void Job14_Guns()
    {
        GameObject bullet = Builders.BulletPrefab(), flash = Fx("Flash"), smoke = Fx("Smoke"), fire = EngineHost.NewPrefab("Fire");
        bullet.tag = "Bullet";
        Builders.Particles(fire, "flame");
        GunScript gun = null;
        DblGunScript dbl = null;
        GunBurstScript burst = null;
        LaserGunScript laser = null;
        GunFlamethrowerScript flamer = null;
        EngineHost.Build(() =>
        {
            gun = Builders.Sprited<GunScript>(Go("Gun"));
            (gun.Bullet, gun.AnimFireShoot, gun.AnimExhaust, gun.Damage) = (bullet, flash, smoke, 20);
            dbl = Builders.Sprited<DblGunScript>(Go("Dbl"));
            (dbl.Bullet, dbl.AnimFireShoot, dbl.AnimExhaust) = (bullet, flash, smoke);
            burst = Builders.Sprited<GunBurstScript>(Go("Burst"));
            (burst.Bullet, burst.AnimFireShoot) = (bullet, flash);
            laser = Builders.Sprited<LaserGunScript>(Go("Laser"));
            (laser.Bullet, laser.AnimFireShoot) = (bullet, flash);
            flamer = Builders.Sprited<GunFlamethrowerScript>(Go("Flamer"));
            flamer.m_fire = fire;
        });
        Tick();
        gun.transform.position = new Vector3(5, 0, 0);
        gun.Shoot();
        gun.Shoot();
        // The second Shoot is within the cooldown, so only one bullet exists, placed 0.01 above
        // the gun at (5, 0).
        GameObject shot = Assert.Single(All("Bullet"));
        Near(new Vector3(5, 0.01f, 0), shot.transform.position, 0.001f);
        Assert.Equal(20, shot.GetComponent<BulletScript>().Damage);
        // Skip(1) drops the gun's own transform; the flash and exhaust sit at +0.01 and -0.01
        // local y.
        Transform[] fx = gun.GetComponentsInChildren<Transform>().Skip(1).ToArray();
        Assert.Equal(new[] { "Flash", "Smoke" }, fx.Select(t => t.tag));
        Assert.Equal(new[] { 0.01f, -0.01f }, fx.Select(t => t.localPosition.y));
        Assert.Equal(1, Played("shot_1"));
        // 41 ticks is 0.82 s, just past the 0.8 s shooting rate, so the next Shoot fires.
        Tick(41); // past the 0.8 s cooldown
        gun.Shoot();
        Assert.Equal(2, All("Bullet").Length);

        // Deactivated bullets drop out of All, so each gun's count starts from zero.
        foreach (GameObject b in All("Bullet")) b.SetActive(false);
        dbl.Shoot();
        // The first barrel fires at x = 0.5 at once, and the -0.5 barrel fires half a cooldown
        // later.
        Assert.Equal(new[] { 0.5f }, All("Bullet").Select(b => b.transform.position.x));
        Tick(21); // the second barrel half a cooldown later
        Assert.Equal(new[] { -0.5f, 0.5f }, All("Bullet").Select(b => b.transform.position.x).OrderBy(x => x));

        foreach (GameObject b in All("Bullet")) b.SetActive(false);
        burst.Shoot();
        Tick(30); // a 0.5 s burst every 0.1 s, then the cooldown
        burst.Shoot();
        // 0.5 s of shots every 0.1 s gives 5 bullets, and the second Shoot falls in the cooldown
        // and adds none.
        Assert.Equal(5, All("Bullet").Length);

        foreach (GameObject b in All("Bullet")) b.SetActive(false);
        laser.Damage = 7;
        laser.Shoot();
        laser.Shoot();
        // The second laser Shoot is also blocked by the cooldown, and the one bullet carries the
        // laser's damage 7.
        Assert.Equal(7, Assert.Single(All("Bullet")).GetComponent<BulletScript>().Damage);

        ParticleSystem flame = flamer.GetComponentInChildren<ParticleSystem>();
        flamer.Shoot();
        Assert.True(flame.isPlaying);
        // The flame is still playing after 99 ticks (1.98 s) and has stopped by 101 ticks (2.02
        // s).
        Tick(99);
        Assert.True(flame.isPlaying);
        Tick(2);
        Assert.False(flame.isPlaying);
    }

    [Fact]
    public void Job15_ProjectilesAndDamage()
    {
        const Constants.TypeObjectDamage enemy = Constants.TypeObjectDamage.ENEMY;
        GameObject boom = Fx("Boom"), bullet = Builders.BulletPrefab(), rocket = EngineHost.NewPrefab("Rocket"), laser = EngineHost.NewPrefab("Laser");
        BulletScript bs = bullet.GetComponent<BulletScript>();
        (bs.IsExplosion, bs.AnimExplosion) = (true, boom);
        rocket.AddComponent<Rigidbody2D>();
        rocket.AddComponent<CircleCollider2D>().isTrigger = true;
        RocketScript rs = rocket.AddComponent<RocketScript>();
        (rs.TypeObject, rs.AnimExplosion, rs.m_rotate_rocket) = (enemy, boom, 3600);
        laser.AddComponent<LineRenderer>();
        laser.AddComponent<Animator>();
        LaserScript ls = laser.AddComponent<LaserScript>();
        (ls.TypeObject, ls.AnimExplosion) = (enemy, boom);
        HealthStats building = null;
        Rigidbody2D crate = null;
        EngineHost.Build(() =>
        {
            // A building with 100 health sits at (0, 3), with a free crate near where the bullet
            // will strike.
            building = Builders.Building(new Vector3(0, 3, 0), 100);
            GameObject c = Go("Crate");
            c.transform.position = new Vector3(0.7f, 2.4f, 0);
            c.AddComponent<CircleCollider2D>().radius = 0.2f;
            crate = c.AddComponent<Rigidbody2D>();
        });
        List<float> hits = Hits(building.GetComponent<DamageScript>());

        // Guns set the damage after the spawn (min 70 %); the laser hits in OnEnable, before that, with 5-10.
        GameObject shot = SimplePool.Spawn(bullet, Vector3.zero, Quaternion.identity);
        shot.GetComponent<BulletScript>().Damage = 20;
        Tick(40);
        // The hit lies between 70 % of 20 (14) and 40, and the building's m_health drops by
        // exactly that hit.
        Assert.InRange(Assert.Single(hits), 14, 40);
        Assert.Equal(100 - hits[0], building.m_health);
        Assert.False(shot.activeSelf);
        // The bullet is returned to the pool, and its explosion appears near (0, 2.45), below the
        // building centre.
        Near(new Vector3(0, 2.45f, 0), Assert.Single(All("Boom")).transform.position, 0.1f);
        // The crate, right of the impact, is pushed toward +x by the explosion force.
        Assert.True(crate.velocity.x > 0);
        Assert.Equal(1, Played("Expl1"));

        // The rocket starts at (-3, 3) and has 150 ticks (3 s) to reach the building.
        shot = SimplePool.Spawn(rocket, new Vector3(-3, 3, 0), Quaternion.identity);
        shot.GetComponent<RocketScript>().Damage = 20;
        Tick(150);
        Assert.Equal(2, hits.Count);
        Assert.InRange(hits[1], 14, 20);
        Assert.False(shot.activeSelf);

        // The laser hits during the spawn itself, before any Tick, so a third hit is already
        // recorded.
        LineRenderer line = SimplePool.Spawn(laser, new Vector3(0, -1, 0), Quaternion.identity).GetComponent<LineRenderer>();
        Assert.Equal(3, hits.Count);
        Assert.InRange(hits[2], 5, 10);
        // The beam runs from the spawn point to (0, 2.5), the point where it meets the building,
        // and the animator is left in LaserHide.
        Assert.Equal(new[] { new Vector3(0, -1, 0), new Vector3(0, 2.5f, 0) }, line.positions);
        Assert.Equal("LaserHide", line.GetComponent<Animator>().currentState);
        // Bullet, rocket and laser each left one explosion clone.
        Assert.Equal(3, All("Boom").Length);
    }

    [Fact]
    public void DamageScript_ResistancesFloorAndClamp()
    {
        DamageScript ds = null;
        EngineHost.Build(() =>
        {
            ds = Go("Target").AddComponent<DamageScript>();
            (ds.m_resist_fire, ds.m_resist_ice, ds.m_resist_plasma, ds.m_resist_acid) = (20, 150, -5, 50);
        });
        List<float> hits = Hits(ds);
        ds.Damage(50, Constants.TypeObjectDamage.PLAYER, Constants.TypeDamage.FIRE);
        ds.Damage(200, Constants.TypeObjectDamage.PLAYER, Constants.TypeDamage.ICE);
        ds.Damage(50, Constants.TypeObjectDamage.PLAYER, Constants.TypeDamage.PLASMA);
        ds.Damage(50, Constants.TypeObjectDamage.PLAYER, Constants.TypeDamage.ACID);
        ds.Damage(50, Constants.TypeObjectDamage.PLAYER);
        ds.Damage(0.3f, Constants.TypeObjectDamage.PLAYER);
        // Fire 20 % gives 50 x 0.8 = 40, and ice at 150 leaves 2 of 200, one percent. Plasma at -5
        // keeps the full 50 and acid 50 % gives 25. Untyped damage passes whole, and 0.3 is raised
        // to 1.
        Assert.Equal(new[] { 40f, 2f, 50f, 25f, 50f, 1f }, hits);
    }

    [Fact]
    public void CommonFunctions_ExplosionFalloff()
    {
        var bodies = new List<Rigidbody2D>();
        var hits = new List<List<float>>();
        EngineHost.Build(() =>
        {
            // 1 and 2 units away, a trigger 1 unit away, one beyond the radius.
            foreach (var (x, y, trigger) in new[] { (1f, 0f, false), (0f, 2f, false), (-1f, 0f, true), (5f, 0f, false) })
            {
                GameObject go = Go("Body");
                go.transform.position = new Vector3(x, y, 0);
                go.AddComponent<CircleCollider2D>().isTrigger = trigger;
                bodies.Add(go.AddComponent<Rigidbody2D>());
                hits.Add(Hits(go.AddComponent<DamageScript>()));
            }
        });
        // Force 100, radius 4 and damage 40 around the origin: damage falls off linearly with
        // distance.
        CommonFunctions.ExplosionDamageAndForceALL(100, Vector3.zero, 4, 40, Constants.TypeObjectDamage.ENEMY);
        Tick();
        // At 1 unit, 40 x (1 - 1/4) = 30, and at 2 units, 40 x (1 - 2/4) = 20. The trigger and the
        // body at 5 units take no damage.
        Assert.Equal(new[] { 30f, 20f }, hits[0].Concat(hits[1]));
        Assert.Empty(hits[2].Concat(hits[3]));
        // Force x fixed step (0.02 s) / mass 1: 100 x 0.75 and 100 x 0.5.
        Near(new Vector3(1.5f, 0, 0), bodies[0].velocity);
        Near(new Vector3(0, 1f, 0), bodies[1].velocity);
        // The trigger and the body beyond the radius get no push either.
        Assert.Equal(Vector2.zero, bodies[2].velocity + bodies[3].velocity);
        CommonFunctions.ExplosionForceALL(100, Vector3.zero, 4);
        Tick();
        // Body 0 has moved 1.5 x 0.02 to x = 1.03, so the second push is 100 x (1 - 1.03/4) x 0.02
        // = 1.485.
        Near(new Vector3(1.5f + 1.485f, 0, 0), bodies[0].velocity, 0.001f);
        Assert.Equal(Vector2.zero, bodies[2].velocity + bodies[3].velocity);
    }

    [Fact]
    public void Job16_PlayerHealth()
    {
        // The explosion prefab is set on the player tank prefab before spawn, so the spawned tank
        // uses it when it dies.
        Builders.PlayerTank().GetComponent<PlayerStatsScript>().m_AnimExplosion = Fx("Boom");
        var texts = new List<string>();
        float hp = -1;
        int deaths = 0;
        // The listeners are added before Spawn so the first broadcasts are caught.
        Messenger<Vector3, string>.AddListener("TxR", (p, t) => texts.Add(t));
        Messenger<float>.AddListener("pl1_hp", v => hp = v);
        Messenger.AddListener("DestroyPlayer", () => deaths++);
        GameObject tank = Spawn();
        var stats = tank.GetComponent<PlayerStatsScript>();
        DamageScript ds = tank.GetComponent<DamageScript>();
        Tick(120); // 2.4 s after spawn: still immune
        ds.Damage(5, Constants.TypeObjectDamage.PLAYER);
        // Damage within the immune period leaves health at 8.
        Assert.Equal(8, stats.Health);
        Tick(10);
        // After 130 ticks (2.6 s) the hit lands: 8 - 5 = 3, broadcast on "pl1_hp" and shown as a
        // red "5".
        ds.Damage(5, Constants.TypeObjectDamage.PLAYER);
        Assert.Equal((3f, 3f), (stats.Health, hp));
        Assert.Equal(new[] { "5" }, texts);
        ds.Damage(5, Constants.TypeObjectDamage.PLAYER);
        // Health stops at 0 rather than -2. "DestroyPlayer" is sent once, the tank is deactivated,
        // one explosion is spawned and "expl" is played.
        Assert.Equal((0f, 1), (stats.Health, deaths));
        Assert.False(tank.activeSelf);
        Assert.Single(All("Boom"));
        Assert.Equal(1, Played("expl"));

        // Restored full and immune again.
        Messenger.Broadcast("pl1_rest_life");
        Assert.True(tank.activeSelf);
        Assert.Equal(8, stats.Health);
        ds.Damage(5, Constants.TypeObjectDamage.PLAYER);
        Assert.Equal(8, stats.Health);
    }

    [Fact]
    public void PlayerStats_ArmorBeforeHealth()
    {
        Builders.PlayerTank();
        GameObject tank = Spawn();
        var stats = tank.GetComponent<PlayerStatsScript>();
        DamageScript ds = tank.GetComponent<DamageScript>();
        // 130 ticks is past the 2.4 s immunity.
        Tick(130);
        stats.Armor = 3;
        // Armor takes the whole hit and the rest is lost; damage meant for enemies is ignored.
        ds.Damage(5, Constants.TypeObjectDamage.PLAYER);
        Assert.Equal((8f, 0f), (stats.Health, stats.Armor));
        // Damage marked as enemy-side is ignored, so only the later hit of 2 lowers health from 8
        // to 6.
        ds.Damage(5, Constants.TypeObjectDamage.ENEMY);
        ds.Damage(2, Constants.TypeObjectDamage.PLAYER);
        Assert.Equal((6f, 0f), (stats.Health, stats.Armor));
    }

    [Fact]
    public void Job17_Hud()
    {
        PlayerPrefs.SetInt("MONEY", 100);
        PlayerPrefs.SetString("SCORE", "5");
        // Floating labels are made from a prefab registered under the resource path
        // ManagerTextRender loads.
        GameObject label = EngineHost.NewPrefab("TextNormal");
        label.AddComponent<Text>();
        label.AddComponent<TextHide>();
        EngineHost.RegisterPrefab("Prefabs/Common/TextNormal", label);
        GameObject canvas = null;
        EngineHost.Build(() =>
        {
            canvas = Go("Canvas");
            At<Image>(canvas, "HpBar/ImageHpBar");
            At<Image>(canvas, "HpBar/ImageArmBar");
            At<ManagerHpBar>(canvas, "HpBar");
            At<Text>(canvas, "Money/Text");
            At<ManagerMoney>(canvas, "Money");
            At<Text>(canvas, "Score");
            At<ManagerScore>(canvas, "Score");
            At<Image>(canvas, "EnemyHp/ImageEnemyHpBar");
            At<Image>(canvas, "EnemyHp");
            At<EnemyHpBar>(canvas, "EnemyHp");
            At<Text>(canvas, "FPS");
            At<FPS_Script>(canvas, "FPS");
            // Enemy bar alpha, the FPS counter and label rendering all run from the same canvas.
            At<ManagerTextRender>(canvas, "TextRender").m_canvas = canvas.AddComponent<Canvas>();
        });
        Tick();
        Image Bar(string path) => canvas.transform.Find(path).GetComponent<Image>();
        string Label(string path) => canvas.transform.Find(path).GetComponent<Text>().text;
        Messenger<float>.Broadcast("pl1_maxhp", 200);
        Messenger<float>.Broadcast("pl1_hp", 50);
        Messenger<float>.Broadcast("pl1_maxarm", 40);
        Messenger<float>.Broadcast("pl1_arm", 30);
        // Fill is current over maximum: 50 / 200 = 0.25 for health and 30 / 40 = 0.75 for armor.
        Assert.Equal((0.25f, 0.75f), (Bar("HpBar/ImageHpBar").fillAmount, Bar("HpBar/ImageArmBar").fillAmount));
        Messenger<int>.Broadcast("pl1_mon", 25);
        Messenger<int>.Broadcast("pl1_sc", 7);
        // Money adds to the saved 100, giving 125. Score adds to the saved "5", giving 12, shown
        // padded to ten digits.
        Assert.Equal(("125", "0000000012"), (Label("Money/Text"), Label("Score")));

        Messenger<Vector3, string>.Broadcast("TxN", new Vector3(1, 1, 0), "15");
        Messenger<Vector3, string>.Broadcast("TxR", new Vector3(1, 1, 0), "3");
        Text[] shown = canvas.GetComponentsInChildren<TextHide>().Select(t => t.GetComponent<Text>()).ToArray();
        // "TxN" makes a white label and "TxR" a red one, each with TextHide.
        Assert.Equal(new[] { ("15", Color.white), ("3", Color.red) }, shown.Select(t => (t.text, t.color)));
        Tick(30);
        // Labels rise above their spawn height of 1 within 30 ticks and are all gone after 60.
        Assert.True(shown[0].transform.position.y > 1.5f);
        Tick(30);
        Assert.Empty(canvas.GetComponentsInChildren<TextHide>());

        Messenger<float, float>.Broadcast("EHP", 20, 80);
        Image enemy = Bar("EnemyHp/ImageEnemyHpBar");
        // The enemy bar fills 20 / 80 = 0.25 and both images become fully opaque.
        Assert.Equal((0.25f, 1f, 1f), (enemy.fillAmount, enemy.color.a, Bar("EnemyHp").color.a));
        // After 260 ticks (5.2 s) both enemy bar images have faded to alpha 0.
        Tick(260);
        Assert.Equal((0f, 0f), (enemy.color.a, Bar("EnemyHp").color.a));

        GameObject fps = canvas.transform.Find("FPS").gameObject;
        Assert.False(fps.activeSelf);
        fps.SetActive(true);
        Tick(100);
        // The FPS object starts inactive, and once enabled for 100 ticks it reports 50 frames per
        // second.
        Assert.StartsWith("50.0", Label("FPS"));

        // Destroying the canvas makes the managers save money and score, 125 and "12", to
        // PlayerPrefs.
        Object.Destroy(canvas);
        Tick();
        Assert.Equal((125, "12"), (PlayerPrefs.GetInt("MONEY"), PlayerPrefs.GetString("SCORE")));
    }
}
