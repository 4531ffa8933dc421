using UnityEngine;

// Prefabs and scene objects that the game's scenes would hold, built with the game's own components.
public static class Builders
{
    public static Sprite Sprite => Resources.Load<Sprite>("Sprites/TankShop/Tank_1_avatar");

    public static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static T Sprited<T>(GameObject go) where T : Component
    {
        go.AddComponent<SpriteRenderer>().sprite = Sprite;
        return go.AddComponent<T>();
    }

    // burning, dissolve, freezing: the particle children that EffectSystem, HealthStats and the enemies drive.
    public static void Particles(GameObject go, params string[] names)
    {
        foreach (string name in names)
        {
            GameObject p = Child(Child(go, name), "ParticleFlames");
            p.AddComponent<ParticleSystem>();
            p.AddComponent<FlamethrowerScript>();
        }
    }

    // A pooled bullet prefab: trigger collider, rigidbody, BulletScript hurting objects of the given kind.
    public static GameObject BulletPrefab(Constants.TypeObjectDamage hurts = Constants.TypeObjectDamage.ENEMY)
    {
        GameObject bullet = EngineHost.NewPrefab("Bullet");
        bullet.AddComponent<SpriteRenderer>().sprite = Sprite;
        bullet.AddComponent<Rigidbody2D>();
        CircleCollider2D collider = bullet.AddComponent<CircleCollider2D>();
        collider.isTrigger = true;
        collider.radius = 0.05f;
        BulletScript script = bullet.AddComponent<BulletScript>();
        script.TypeObject = hurts;
        script.IsExplosion = false;
        return bullet;
    }

    // The player tank prefab, registered where PlayerCreator loads it.
    public static GameObject PlayerTank(int type = 1)
    {
        GameObject tank = EngineHost.NewPrefab("Tank_" + type);
        tank.tag = "Player";
        tank.layer = LayerMask.NameToLayer("Player");
        Child(tank, "body").AddComponent<SpriteRenderer>().sprite = Sprite;
        GameObject gun = Child(Child(tank, "turret"), "gun");
        gun.transform.localPosition = new Vector3(0, 0.6f, 0);
        Sprited<GunScript>(gun).Bullet = BulletPrefab();
        Child(Child(tank, "hint_arrow_rot"), "hint_arrow").AddComponent<SpriteRenderer>();
        Particles(tank, "burning", "dissolve", "freezing");
        tank.AddComponent<Rigidbody2D>();
        tank.AddComponent<CircleCollider2D>();
        tank.AddComponent<DamageScript>();
        tank.AddComponent<PlayerStatsScript>();
        tank.AddComponent<TankControllerScript>();
        tank.AddComponent<EffectSystem>();
        EngineHost.RegisterPrefab("Prefabs/Tank/Player/Tank_" + type, tank);
        return tank;
    }

    // The level root: tag Level, layers Player and Enemy, the level's main targets.
    public static GameObject Level(params GameObject[] targets)
    {
        var level = new GameObject("Level") { tag = "Level" };
        Child(level, "Player");
        Child(level, "Enemy");
        MainTargetLevel main = level.AddComponent<MainTargetLevel>();
        main.TextBrifing = "Destroy the base";
        main.m_list_targets.AddRange(targets);
        return level;
    }

    // A building with health: body sprite, burning particles, solid collider, DamageScript, score.
    public static HealthStats Building(Vector3 position, float health = 30)
    {
        var building = new GameObject("Building") { tag = "Enemy" };
        building.layer = LayerMask.NameToLayer("Enemy");
        building.transform.position = position;
        Child(building, "body").AddComponent<SpriteRenderer>().sprite = Sprite;
        Particles(building, "burning");
        building.AddComponent<BoxCollider2D>();
        building.AddComponent<DamageScript>();
        building.AddComponent<ScoreThrowValue>().m_score = 100;
        HealthStats stats = building.AddComponent<HealthStats>();
        stats.m_health = health;
        return stats;
    }
}
