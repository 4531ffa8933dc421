/*
 * Tests health, damage routing, pickups and the buff and debuff system on buildings, enemy tanks
 * and the player tank. Prefabs are built in code, and coins are registered at the load path of the
 * money drop. Log subscribes to Messenger channels and records each broadcast in m_log in arrival
 * order, so the asserts check exact sequences. Sounds reads the clips played through the
 * SoundManager singleton. Effects are timed with Tick's second argument, which runs against the
 * durations in the buff messages.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Buff = EffectSystem.buff_effect;
using TD = Constants.TypeDamage;
using TO = Constants.TypeObjectDamage;

// Jobs 18-20: enemy and building health, pickups, buffs and debuffs.
public class EnemyTests : GameTest
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test starts with an empty log.
    /// </summary>
    readonly List<string> m_log = new List<string>();

    void Log(string n) => Messenger.AddListener(n, () => m_log.Add(n));
    void Log<T>(string n) => Messenger<T>.AddListener(n, a => m_log.Add(n + " " + a));
    /// <summary>
    /// A Vector3 first argument (a position) is dropped, so text messages log as "TxG 25" and other
    /// two-argument messages log both values, as in "EHP 10 30".
    /// </summary>
    void Log<T, U>(string n) => Messenger<T, U>.AddListener(n, (a, b) => m_log.Add(a is Vector3 ? n + " " + b : n + " " + a + " " + b));

    /// <summary>
    /// Each given type is added as a component, in order.
    /// </summary>
    static GameObject Prefab(string name, params Type[] scripts)
    {
        GameObject p = EngineHost.NewPrefab(name);
        foreach (Type t in scripts) p.AddComponent(t);
        return p;
    }

    // A coin prefab where MoneyThrow loads it.
    static GameObject Coin(string name, int money = 10)
    {
        GameObject c = Prefab(name);
        c.tag = "Money";
        c.AddComponent<CircleCollider2D>().isTrigger = true;
        MoneyBonus m = c.AddComponent<MoneyBonus>();
        m.m_money = money;
        // Collecting the coin spawns this shine, which the pickup test later sends back through
        // its animation event.
        m.m_shine = Prefab("Shine", typeof(Shine));
        EngineHost.RegisterPrefab("Prefabs/Bonus/Money/" + name, c);
        return c;
    }

    // A pickup lying in the scene: animator, trigger, bonus script.
    static T Bonus<T>(Vector3 at) where T : Component
    {
        // The Animator is needed because the kit and shield play exit animations that the test
        // reads.
        GameObject go = Go(typeof(T).Name);
        go.transform.position = at;
        go.AddComponent<Animator>();
        go.AddComponent<CircleCollider2D>().isTrigger = true;
        return go.AddComponent<T>();
    }

    static GameObject Player(GameObject prefab = null) => Object.Instantiate(prefab ?? Builders.PlayerTank());

    static List<string> Sounds() => Singleton<SoundManager>.Instance.GetComponent<AudioSource>().playedClips.ConvertAll(c => c.name);

    /// <summary>
    /// Reads the ParticleSystem of a burning, dissolve or freezing child from Builders.Particles.
    /// </summary>
    static ParticleSystem Particles(GameObject go, string name) => go.transform.Find(name + "/ParticleFlames").GetComponent<ParticleSystem>();

    // An animation clip's event: the engine calls the named method on the object's scripts.
    static void AnimEvent(GameObject go, string method)
    {
        // Calls the named parameterless method, public or private, on each script that declares
        // it. Scripts without it are skipped.
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.Invoke(mb, null);
    }

    [Fact]
    public void Job18_EnemyAndBuildingHealth()
    {
        foreach (string n in new[] { "BronzeMoney", "SilverMoney", "GoldMoney" }) Coin(n);
        GameObject crater = Prefab("Crater"), boom = Prefab("Boom"), gate = Go("Gate");
        var at = new Vector3(2, 3, 0);
        HealthStats b = null;
        EngineHost.Build(() =>
        {
            b = Builders.Building(at);
            b.m_crater = crater;
            b.m_anim_explosion = boom;
            b.gameObject.AddComponent<MoneyThrow>();
            b.gameObject.AddComponent<GeneratorBuilding>().m_gate_lighting.Add(gate.transform);
        });
        Log<int>("pl1_sc"); Log<float, float>("EHP"); Log("BOOM");
        DamageScript ds = b.GetComponent<DamageScript>();
        ParticleSystem fire = Particles(b.gameObject, "burning");

        // The building has 30 health. 20 damage leaves 10, which is not yet low enough to burn.
        ds.Damage(20, TO.ENEMY);
        Assert.Equal(10, b.m_health);
        Assert.False(fire.isPlaying);
        // Another 5 brings health to 5 and starts the fire.
        ds.Damage(5, TO.ENEMY);
        Assert.True(fire.isPlaying);
        ds.Damage(5, TO.ENEMY);
        // The tick lets the destroyed building disappear before the checks.
        Tick();

        // Each hit sends the current and maximum health, and the last hit is followed by the score
        // of 100 and then BOOM.
        Assert.Equal(new[] { "EHP 10 30", "EHP 5 30", "EHP 0 30", "pl1_sc 100", "BOOM" }, m_log);
        Assert.True(b == null);
        Assert.False(gate.activeSelf);
        Assert.True(GameObject.Find("Crater(Clone)").transform.position == at);
        Assert.True(GameObject.Find("Boom(Clone)").transform.position == at);
        GameObject[] coins = GameObject.FindGameObjectsWithTag("Money");
        Assert.InRange(coins.Length, 1, 7);
        // From 1 to 7 coins drop, all within one unit of the building.
        Assert.All(coins, c => Assert.True(Vector3.Distance(c.transform.position, at) <= 1));
        Assert.Contains("expl", Sounds());
    }

    [Fact]
    public void HealthStats_ImmortalPlayerHitsAndPooledReuse()
    {
        GameObject template = null;
        // The inactive building serves as the pool template.
        EngineHost.Build(() => { template = Builders.Building(Vector3.zero).gameObject; template.SetActive(false); });
        GameObject go = SimplePool.Spawn(template, Vector3.zero, Quaternion.identity);
        HealthStats b = go.GetComponent<HealthStats>();
        DamageScript ds = go.GetComponent<DamageScript>();
        Material body = go.transform.Find("body").GetComponent<SpriteRenderer>().material;
        ProtectorBuilding protector = Go("Protector").AddComponent<ProtectorBuilding>();
        protector.m_list_protect_building.Add(b);
        Tick();

        ds.Damage(10, TO.ENEMY);
        // A listed building under a ProtectorBuilding takes no damage and is tinted blue.
        Assert.Equal(30, b.m_health);
        Assert.True(body.color == Color.blue);
        Object.Destroy(protector.gameObject);
        Tick(10);
        Assert.True(body.color == Color.white);
        // PLAYER-typed damage does not hurt a building.
        ds.Damage(10, TO.PLAYER);
        Assert.Equal(30, b.m_health);
        ds.Damage(10, TO.ENEMY);
        Assert.Equal(20, b.m_health);
        Assert.True(body.color == Color.red);
        ds.Damage(20, TO.ALL);
        // Reaching 0 health deactivates the pooled object instead of destroying it.
        Assert.False(go.activeSelf);

        Assert.Same(go, SimplePool.Spawn(template, Vector3.zero, Quaternion.identity));
        // The respawned object has its health restored to 30 and its tint reset.
        Assert.Equal(30, b.m_health);
        Assert.True(body.color == Color.white);
        ds.Damage(10, TO.ENEMY);
        Assert.Equal(20, b.m_health);
    }

    [Fact]
    public void EnemyStats_GunDamageAndDeath()
    {
        GameObject boom = Prefab("Boom");
        EnemyStatsScript e = null;
        GunScript gun = null;
        EngineHost.Build(() =>
        {
            GameObject go = Go("EnemyTank");
            gun = Builders.Sprited<GunScript>(Child(go, "turret/gun"));
            go.AddComponent<DamageScript>();
            go.AddComponent<ScoreThrowValue>().m_score = 50;
            e = go.AddComponent<EnemyStatsScript>();
            e.m_damage = 7;
            e.AnimExplosion = boom;
        });
        Tick();
        // The gun takes the tank's m_damage of 7 after a tick.
        Assert.Equal(7, gun.Damage);
        Log<int>("pl1_sc"); Log<float, float>("EHP");
        DamageScript ds = e.GetComponent<DamageScript>();

        ds.Damage(15, TO.PLAYER);
        // The PLAYER-typed hit is ignored. This one leaves 25 of the default 40.
        ds.Damage(15, TO.ENEMY);
        ds.Damage(30, TO.ENEMY);
        Tick();

        // Health is logged as -5, not clamped, and death then sends the score.
        Assert.Equal(new[] { "EHP 25 40", "EHP -5 40", "pl1_sc 50" }, m_log);
        Assert.True(e == null);
        Assert.NotNull(GameObject.Find("Boom(Clone)"));
        Assert.Contains("Expl7", Sounds());
    }

    [Fact]
    public void Job19_Pickups()
    {
        GameObject coin = Coin("BronzeMoney"), p = Player();
        PlayerStatsScript stats = p.GetComponent<PlayerStatsScript>();
        TankControllerScript tc = p.GetComponent<TankControllerScript>();
        stats.Health = 50;
        stats.Armor = 10;
        Log<int>("pl1_mon"); Log<Vector3, string>("TxGL"); Log<Vector3, string>("TxG"); Log<Vector3, string>("TxN");
        // The coin, kit, shield and effect all lie on the player at the origin, so a single tick
        // collects them all.
        GameObject c = SimplePool.Spawn(coin, Vector3.zero, Quaternion.identity);
        MedicalKitBonus kit = Bonus<MedicalKitBonus>(Vector3.zero);
        ShieldKit shield = Bonus<ShieldKit>(Vector3.zero);
        shield.m_play_anim_exit_text = "exit";
        Effect effect = Bonus<Effect>(Vector3.zero);
        effect.m_effect = Buff.SPEED_2X;
        effect.m_shine = Prefab("Shine", typeof(Shine));
        Tick();

        Assert.Equal(new[] { "pl1_mon 10", "TxGL 10" }, m_log);
        Assert.False(c.activeSelf);
        // Health 50 plus 25 gives 75, and armor 10 plus 25 gives 35.
        Assert.Equal(75, stats.Health);
        Assert.True(kit.GetComponent<Animator>().GetBool("is_exit"));
        Assert.Equal(35, stats.Armor);
        Assert.Equal("exit", shield.GetComponent<Animator>().currentState);
        Assert.Equal(tc.buffSpeed * 2, tc.BaseSpeed);
        // The effect pickup destroys itself at once, while the kit and shield wait for their exit
        // animation.
        Assert.True(effect == null);
        Assert.Equal(new[] { "money_2", "bonus" }, Sounds());

        m_log.Clear();
        AnimEvent(kit.gameObject, "destroy_object");
        AnimEvent(shield.gameObject, "destroy_object");
        Tick();
        // The kit and shield send their text messages, and play their sounds, only when
        // destroy_object runs.
        Assert.Equal(new[] { "TxG 25", "TxN 25" }, m_log);
        Assert.True(kit == null && shield == null);
        Assert.Equal(new[] { "money_2", "bonus", "bonus", "bonus" }, Sounds());

        GameObject shine = GameObject.Find("Shine(Clone)");
        AnimEvent(shine, "destroy_object");
        Assert.False(shine.activeSelf);
        GameObject expl = SimplePool.Spawn(Prefab("Expl", typeof(explosionScript)), Vector3.zero, Quaternion.identity);
        AnimEvent(expl, "DestroyGameObject");
        Assert.False(expl.activeSelf);
        GameObject flash = SimplePool.Spawn(Prefab("Flash", typeof(fireShootScript)), Vector3.zero, Quaternion.identity);
        flash.transform.parent = p.transform.Find("turret/gun");
        AnimEvent(flash, "DestroyGameObject");
        // The flash is unparented from the gun before it returns to the pool.
        Assert.Null(flash.transform.parent);
        Assert.False(flash.activeSelf);
    }

    [Fact]
    public void Bonus_MoneyMultipliersAndSingleUse()
    {
        // The saved multiplier of 3 combines with the Dollar2x buff.
        PlayerPrefs.SetInt("MONEY3X", 3);
        GameObject coin = Coin("GoldMoney"), p = Player();
        PlayerStatsScript stats = p.GetComponent<PlayerStatsScript>();
        GameObject enemy = Go("EnemyTank");
        enemy.tag = "Enemy";
        enemy.transform.position = new Vector3(5, 0, 0);
        enemy.AddComponent<CircleCollider2D>();
        Log<int>("pl1_mon"); Log<Buff>("StopBuff");

        Messenger.Broadcast("Dollar2x");
        GameObject c = SimplePool.Spawn(coin, enemy.transform.position, Quaternion.identity);
        Tick();
        // A coin lying on an enemy, away from the player, stays active.
        Assert.True(c.activeSelf);
        c.transform.position = Vector3.zero;
        Tick();
        // Runs past TIME_DOLLAR_2X so the doubling ends.
        Tick(1, EffectSystem.TIME_DOLLAR_2X);
        Assert.Same(c, SimplePool.Spawn(coin, Vector3.zero, Quaternion.identity));
        Tick();
        // The coin's 10 gives 10 × 3 × 2 = 60 with the buff, and 10 × 3 = 30 after it stops.
        Assert.Equal(new[] { "pl1_mon 60", "StopBuff DOLLAR_2X", "pl1_mon 30" }, m_log);

        stats.Health = 50;
        MedicalKitBonus kit = Bonus<MedicalKitBonus>(Vector3.zero);
        Tick();
        kit.transform.position = enemy.transform.position;
        Tick();
        kit.transform.position = Vector3.zero;
        Tick();
        // The kit was not used up on the enemy, and the player gets 50 plus 25 from it.
        Assert.Equal(75, stats.Health);
    }

    [Fact]
    public void Job20_BuffsAndDebuffs()
    {
        GameObject p = null;
        var icons = new ConcreteEffectIcon[2];
        EngineHost.Build(() =>
        {
            GameObject hud = Go("EffectIcons");
            for (int i = 0; i < 2; i++)
            {
                GameObject icon = Go("Icon" + i, hud);
                icon.AddComponent<Image>();
                At<Image>(icon, "Green");
                icons[i] = icon.AddComponent<ConcreteEffectIcon>();
            }
            hud.AddComponent<EffectIconDraw>();
            p = Player();
        });
        Tick();
        EffectSystem es = p.GetComponent<EffectSystem>();
        TankControllerScript tc = p.GetComponent<TankControllerScript>();
        PlayerStatsScript stats = p.GetComponent<PlayerStatsScript>();
        Image green = icons[1].transform.Find("Green").GetComponent<Image>();

        es.BuffEffect(Buff.SPEED_2X);
        // 1600 is twice the base speed of 800 that is restored later.
        Assert.Equal(1600, tc.BaseSpeed);
        Assert.Equal("SPEED_2X", icons[0].m_name_effect);
        Assert.Equal("SPEED_2X", icons[0].m_image.sprite.name);

        // Three seconds pass, so the speed buff is still running.
        Tick(1, 3);
        stats.Armor = 0;
        Log<TD, float>("StartDebuff");
        // The fixed seed makes the chance-based fire debuff repeatable.
        UnityEngine.Random.InitState(5);
        for (int i = 0; i < 50 && m_log.Count == 0; i++) p.GetComponent<DamageScript>().Damage(1, TO.PLAYER, TD.FIRE);
        // The first fire debuff lasts 6 seconds and takes the second icon slot.
        Assert.Equal(new[] { "StartDebuff FIRE 6" }, m_log);
        Assert.True(Particles(p, "burning").isPlaying);
        Assert.Equal("FIRE", icons[1].m_image.sprite.name);
        Assert.True(green.enabled);
        float health = stats.Health;

        Tick(6, 1);
        // Six seconds of fire damage remove 50 to 95 health.
        Assert.InRange(health - stats.Health, 50, 95);
        Assert.False(Particles(p, "burning").isPlaying);
        Assert.Equal("", icons[1].m_name_effect);
        Assert.False(green.enabled);
        // The speed buff outlasts the 9 seconds elapsed so far and ends only after TIME_SPEED
        // more.
        Assert.Equal(1600, tc.BaseSpeed);
        Tick(1, EffectSystem.TIME_SPEED);
        Assert.Equal(800, tc.BaseSpeed);
        Assert.Equal("", icons[0].m_name_effect);
    }

    [Fact]
    public void EffectSystem_BuffTimingAndStacking()
    {
        GameObject prefab = Builders.PlayerTank();
        prefab.GetComponent<DamageScript>().m_resist_fire = 30;
        GameObject p = Player(prefab);
        EffectSystem es = p.GetComponent<EffectSystem>();
        TankControllerScript tc = p.GetComponent<TankControllerScript>();
        DamageScript ds = p.GetComponent<DamageScript>();
        AbstractGunScript gun = p.GetComponentInChildren<AbstractGunScript>();
        PlayerStatsScript stats = p.GetComponent<PlayerStatsScript>();
        Log<Buff, float>("StartBuff"); Log<Buff>("StopBuff"); Log("ClearAllEffect");

        es.BuffEffect(Buff.SPEED_2X);
        Tick(1, 50);
        // Applying the buff again at 50 seconds restarts its 60 seconds, so the speed is still
        // doubled at 100 and reverts at 110.
        es.BuffEffect(Buff.SPEED_2X);
        Tick(1, 50);
        Assert.Equal(1600, tc.BaseSpeed);
        Tick(1, 10);
        Assert.Equal(800, tc.BaseSpeed);
        Assert.Equal(new[] { "StartBuff SPEED_2X 60", "StartBuff SPEED_2X 60", "StopBuff SPEED_2X" }, m_log);

        es.BuffEffect(Buff.DAMAGE_2X);
        Assert.Equal(2, EffectSystem.ADD_DAMAGE);
        Tick(1, 60);
        es.BuffEffect(Buff.DAMAGE_4X);
        Tick(1, 60);
        // At 120 seconds the 4x buff is still on, while the 2x buff started at 0 has ended.
        Assert.Equal(4, EffectSystem.ADD_DAMAGE);
        es.BuffEffect(Buff.DAMAGE_2X);
        // A weaker damage buff does not lower a stronger one that is running.
        Assert.Equal(4, EffectSystem.ADD_DAMAGE);
        Tick(1, 60);
        Assert.Equal(1, EffectSystem.ADD_DAMAGE);

        es.BuffEffect(Buff.RESSIST_ALL_2X);
        // The resistance buff doubles the prefab's fire resistance of 30 to 60.
        Assert.Equal(60, ds.m_resist_fire);
        Tick(1, 60);
        m_log.Clear();
        es.BuffEffect(Buff.RESSITS_ALL_80);
        // The new resistance buff first stops the running one.
        Assert.Equal(new[] { "StopBuff RESSIST_ALL_2X", "StartBuff RESSITS_ALL_80 120" }, m_log);
        // Fire resistance reads 99, while ice resistance, which has no base, reads exactly 80.
        Assert.Equal(99, ds.m_resist_fire);
        Assert.Equal(80, ds.m_resist_ice);
        Tick(1, 60);
        Assert.Equal(99, ds.m_resist_fire);
        Tick(1, 60);
        // After the 120 seconds, both resistances return to their base values.
        Assert.Equal(30, ds.m_resist_fire);
        Assert.Equal(0, ds.m_resist_ice);

        es.BuffEffect(Buff.SHOOTING_RATE);
        Assert.Equal(0.2f, gun.ShootingRate);
        Tick(1, EffectSystem.TIME_SHOOTING_RATE);
        Assert.Equal(0.8f, gun.ShootingRate);

        stats.Health = 10;
        m_log.Clear();
        es.BuffEffect(Buff.HEALT_5);
        Tick(16, 1);
        // 15 seconds of healing raise health from 10 to 85, which is 5 per second.
        Assert.Equal(85, stats.Health);
        Assert.Equal(new[] { "StartBuff HEALT_5 15", "StopBuff HEALT_5" }, m_log);

        Messenger.Broadcast("Damage_1_5");
        es.BuffEffect(Buff.SPEED_2X);
        Assert.Equal(1.5f, EffectSystem.ADD_DAMAGE_2);
        m_log.Clear();
        p.SetActive(false);
        p.SetActive(true);
        // Disabling and re-enabling the tank broadcasts ClearAllEffect once, which resets the
        // damage multiplier and the speed.
        Assert.Equal(new[] { "ClearAllEffect" }, m_log);
        Assert.Equal(1, EffectSystem.ADD_DAMAGE_2);
        Assert.Equal(800, tc.BaseSpeed);
    }

    [Fact]
    public void EffectSystem_DebuffsByChanceAgainstResistance()
    {
        GameObject prefab = Builders.PlayerTank();
        prefab.GetComponent<DamageScript>().m_resist_fire = 99;
        GameObject p = Player(prefab);
        TankControllerScript tc = p.GetComponent<TankControllerScript>();
        DamageScript ds = p.GetComponent<DamageScript>();
        AbstractGunScript gun = p.GetComponentInChildren<AbstractGunScript>();
        Log<TD, float>("StartDebuff"); Log<TD>("StopDebuff");
        UnityEngine.Random.InitState(1);

        for (int i = 0; i < 20; i++)
        {
            ds.Damage(1, TO.PLAYER, TD.FIRE);
            ds.Damage(1, TO.PLAYER, TD.PLASMA);
        }
        // Forty hits, split between fire against 99 resistance and plasma, start no debuff with
        // this seed.
        Assert.Empty(m_log);
        foreach (TD td in new[] { TD.ICE, TD.ACID })
            for (int i = 0; i < 50; i++) ds.Damage(1, TO.PLAYER, td);
        Assert.Equal(new[] { "StartDebuff ICE 10", "StartDebuff ACID 8" }, m_log);
        // Ice halves the speed from 800 to 400.
        Assert.Equal(400, tc.BaseSpeed);
        // Acid slows firing, setting ShootingRate to 1 plus twice buffShootingRate.
        Assert.Equal(1 + gun.buffShootingRate * 2, gun.ShootingRate);
        Assert.True(Particles(p, "freezing").isPlaying && Particles(p, "dissolve").isPlaying);

        Tick(8, 1);
        // After 8 seconds acid ends and ShootingRate returns to 0.8; ice, at 10 seconds, is still
        // running.
        Assert.Equal(0.8f, gun.ShootingRate);
        Assert.False(Particles(p, "dissolve").isPlaying);
        Assert.Equal(400, tc.BaseSpeed);
        Tick(2, 1);
        Assert.Equal(800, tc.BaseSpeed);
        Assert.False(Particles(p, "freezing").isPlaying);
        Assert.Equal(new[] { "StartDebuff ICE 10", "StartDebuff ACID 8", "StopDebuff ACID", "StopDebuff ICE" }, m_log);
    }
}
