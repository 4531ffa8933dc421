// The start: does the host's part that Unity would do for one short level run. It builds what a level
// scene and its prefabs would hold, with the game's own components, then keeps pressing Fire1 until the
// level's target building is destroyed and the level reports it is done.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

static class Program
{
    static Sprite s_sprite;
    static Text s_score, s_money;

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static void Particles(GameObject go, string name)
    {
        GameObject p = Child(Child(go, name), "ParticleFlames");
        p.AddComponent<ParticleSystem>();
        p.AddComponent<FlamethrowerScript>();
    }

    static GameObject Coin(string name, GameObject shine)
    {
        GameObject coin = EngineHost.NewPrefab(name);
        coin.AddComponent<SpriteRenderer>().sprite = s_sprite;
        coin.AddComponent<CircleCollider2D>().isTrigger = true;
        MoneyBonus bonus = coin.AddComponent<MoneyBonus>();
        bonus.m_money = 10;
        bonus.m_shine = shine;
        EngineHost.RegisterPrefab("Prefabs/Bonus/Money/" + name, coin);
        return coin;
    }

    static void Prefabs()
    {
        GameObject bullet = EngineHost.NewPrefab("Bullet_1");
        bullet.AddComponent<SpriteRenderer>().sprite = s_sprite;
        bullet.AddComponent<Rigidbody2D>();
        CircleCollider2D bullet_collider = bullet.AddComponent<CircleCollider2D>();
        bullet_collider.isTrigger = true;
        bullet_collider.radius = 0.05f;
        BulletScript bullet_script = bullet.AddComponent<BulletScript>();
        bullet_script.TypeObject = Constants.TypeObjectDamage.ENEMY;

        GameObject tank = EngineHost.NewPrefab("Tank_1");
        tank.tag = "Player";
        tank.layer = LayerMask.NameToLayer("Player");
        Child(tank, "body").AddComponent<SpriteRenderer>().sprite = s_sprite;
        GameObject gun = Child(Child(tank, "turret"), "gun");
        gun.transform.localPosition = new Vector3(0, 0.6f, 0);
        gun.AddComponent<SpriteRenderer>().sprite = s_sprite;
        gun.AddComponent<GunScript>().Bullet = bullet;
        Child(Child(tank, "hint_arrow_rot"), "hint_arrow").AddComponent<SpriteRenderer>();
        Particles(tank, "burning");
        Particles(tank, "dissolve");
        Particles(tank, "freezing");
        tank.AddComponent<Rigidbody2D>().drag = 5;
        tank.AddComponent<CircleCollider2D>();
        tank.AddComponent<DamageScript>();
        tank.AddComponent<PlayerStatsScript>();
        tank.AddComponent<TankControllerScript>();
        tank.AddComponent<EffectSystem>();
        EngineHost.RegisterPrefab("Prefabs/Tank/Player/Tank_1", tank);

        GameObject shine = EngineHost.NewPrefab("Shine");
        shine.AddComponent<Shine>();
        Coin("BronzeMoney", shine);
        Coin("SilverMoney", shine);
        Coin("GoldMoney", shine);
    }

    static HealthStats Scene()
    {
        var building = new GameObject("Building") { tag = "Enemy" };
        building.layer = LayerMask.NameToLayer("Enemy");
        building.transform.position = new Vector3(0, 4, 0);
        Child(building, "body").AddComponent<SpriteRenderer>().sprite = s_sprite;
        Particles(building, "burning");
        building.AddComponent<BoxCollider2D>();
        building.AddComponent<DamageScript>();
        building.AddComponent<ScoreThrowValue>().m_score = 500;
        building.AddComponent<MoneyThrow>().m_radius_throw = 0.5f;
        HealthStats health = building.AddComponent<HealthStats>();
        health.m_health = 40;

        var level = new GameObject("Level") { tag = "Level" };
        Child(level, "Player");
        Child(level, "Enemy");
        MainTargetLevel main_target = level.AddComponent<MainTargetLevel>();
        main_target.TextBrifing = "Destroy the enemy building";
        main_target.m_list_targets.Add(building);

        new GameObject("PlayerCreator").AddComponent<PlayerCreator>();

        var map = new GameObject("TiledMap");
        map.transform.position = new Vector3(-20, 20, 0);
        Tiled2Unity.TiledMap tiled_map = map.AddComponent<Tiled2Unity.TiledMap>();
        tiled_map.MapWidthInPixels = tiled_map.MapHeightInPixels = 40;
        tiled_map.ExportScale = 1;
        map.AddComponent<TiledMapStates>();

        var rig = new GameObject("CameraRig");
        GameObject cam = Child(Child(rig, "Pivot"), "Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        EngineHost.SetSerialized(rig.AddComponent<AutoFollowCamScript>(), "m_tiled_map_transform", map.transform);

        var canvas = new GameObject("Canvas");
        GameObject score = Child(canvas, "Score");
        s_score = score.AddComponent<Text>();
        score.AddComponent<ManagerScore>();
        GameObject money = Child(canvas, "Money");
        s_money = Child(money, "Text").AddComponent<Text>();
        money.AddComponent<ManagerMoney>();
        return health;
    }

    static void Main()
    {
        // The game's Debug.Log lines go where Unity's player log would; the example prints its own lines.
        TextWriter output = Console.Out;
        Console.SetOut(TextWriter.Null);
        s_sprite = Resources.Load<Sprite>("Sprites/TankShop/Tank_1_avatar");
        int frame = 0, shots = 0;
        HealthStats building = null;
        Prefabs();
        EngineHost.Build(() => building = Scene());
        Messenger<int>.AddListener("pl1_sc", s => output.WriteLine($"frame {frame}: score +{s}, HUD score {s_score.text}"));
        Messenger<int>.AddListener("pl1_mon", m => output.WriteLine($"frame {frame}: money +{m}, HUD money {s_money.text}"));
        Messenger.AddListener("NextLevel", () => output.WriteLine($"frame {frame}: NextLevel broadcast, the level is done"));
        AudioSource sounds = Singleton<SoundManager>.Instance.GetComponent<AudioSource>();
        float health = building.m_health;

        // Fire1 is pressed each frame (the gun's reload paces the shots) until the building is gone,
        // then the tank drives over the coins it dropped.
        for (; frame < 600; frame++)
        {
            if (building)
                CrossPlatformInputManager.SetButtonDown("Fire1");
            else
            {
                CrossPlatformInputManager.SetAxis("Horizontal", 0.01f);
                CrossPlatformInputManager.SetAxis("Vertical", 1);
            }
            EngineHost.Tick(1 / 60f);
            CrossPlatformInputManager.SetButtonUp("Fire1");
            for (int i = shots; i < sounds.playedClips.Count; i++)
                if (sounds.playedClips[i].name == "shot_1")
                    output.WriteLine($"frame {frame}: the tank fires");
            shots = sounds.playedClips.Count;
            if (building && building.m_health != health)
                output.WriteLine($"frame {frame}: the building is hit, health {health = building.m_health:0}");
        }
        output.WriteLine($"final: score {s_score.text}, money {s_money.text}, frames {frame}");
    }
}
