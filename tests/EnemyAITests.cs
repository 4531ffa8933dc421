/*
 * Tests that drive enemy tanks, turrets, spawners and the first boss through a scene built in
 * EngineHost.Build, then tick the engine and check positions, components, child counts, animator
 * states and Messenger traffic. The static builders assemble each object with the child names the
 * game scripts look up, such as turret/gun, tanks, Gate and Tanks. Stops hooks the mover's state
 * event to record where the tank stands at each halt. TickUntil and fixed Tick counts set how long
 * each phase runs before its asserts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using S = TankEnemyAI.StateTank;
using TO = Constants.TypeObjectDamage;
using Attak = BossManager_1.BossAttak;

// Jobs 21-24: enemy movement, enemy turret, spawners, boss fight.
public class EnemyAITests : GameTest
{
    static Vector3 V(float x, float y) => new Vector3(x, y, 0);

    /// <summary>
    /// Enemy bullets are typed to hurt the player. The distinct names let the boss tests spot each
    /// weapon firing by searching for "Mg(Clone)" or "Rocket(Clone)".
    /// </summary>
    static GameObject Bullet(string name)
    {
        GameObject b = Builders.BulletPrefab(TO.PLAYER);
        b.name = name;
        return b;
    }

    // An enemy tank prefab: body, turret/gun, physics, stats, mover, AI state and turret script.
    static GameObject Tank(S state = S.STAND)
    {
        GameObject t = EngineHost.NewPrefab("Tank");
        t.tag = "Enemy";
        t.layer = LayerMask.NameToLayer("Enemy");
        Builders.Child(t, "body").AddComponent<SpriteRenderer>().sprite = Builders.Sprite;
        // The gun sits under turret, which the turret tests rotate and read through
        // Find("turret").
        GameObject gun = Child(t, "turret/gun");
        gun.transform.localPosition = V(0, 0.6f);
        Builders.Sprited<GunScript>(gun).Bullet = Bullet("Bullet");
        t.AddComponent<Rigidbody2D>().drag = 20;
        t.AddComponent<CircleCollider2D>();
        t.AddComponent<DamageScript>();
        t.AddComponent<ScoreThrowValue>();
        EnemyStatsScript st = t.AddComponent<EnemyStatsScript>();
        st.m_BaseSpeed = 100;
        st.m_BaseRotation = 10;
        st.AnimExplosion = EngineHost.NewPrefab("Explosion");
        t.AddComponent<TankEnemyMoveToPoint>();
        // The state is set on the prefab before Instantiate, so each clone starts in it.
        t.AddComponent<TankEnemyAI>().m_state_tank = state;
        t.AddComponent<AITurretScript>();
        return t;
    }

    static GameObject Player(Vector3 at) => Object.Instantiate(Builders.PlayerTank(), at, Quaternion.identity);

    /// <summary>
    /// The damage is typed ENEMY because buildings and enemies ignore PLAYER-typed damage (see
    /// EnemyTests). 1000 is more than any health that Kill is used on here.
    /// </summary>
    static void Kill(Transform t) => t.GetComponent<DamageScript>().Damage(1000, TO.ENEMY);

    /// <summary>
    /// The condition is checked before each tick, so a condition that already holds costs no tick.
    /// The loop never fails on its own, and callers assert after it.
    /// </summary>
    static void TickUntil(Func<bool> done, int max = 1500)
    {
        for (int i = 0; i < max && !done(); i++) Tick();
    }

    /// <summary>
    /// Builds a square trigger box centred on the position, with the given side length.
    /// </summary>
    static GameObject Trigger(string name, Vector3 at, float size = 1)
    {
        GameObject go = Go(name);
        go.transform.position = at;
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(size, size);
        return go;
    }

    // A road of trigger waypoints.
    static WayPoint[] Road(params Vector3[] points)
    {
        // Each call makes a separate Road object. The waypoints keep the order of the given
        // points.
        WayPoints road = Go("Road").AddComponent<WayPoints>();
        foreach (Vector3 p in points)
        {
            GameObject w = Go("wp", road.gameObject);
            w.transform.position = p;
            w.AddComponent<CircleCollider2D>().isTrigger = true;
            road.m_way_points.Add(w.AddComponent<WayPoint>());
        }
        return road.m_way_points.ToArray();
    }

    // The waypoint the tank stands at each time its mover reports it has stopped.
    static List<WayPoint> Stops(GameObject tank, params WayPoint[] ws)
    {
        var stops = new List<WayPoint>();
        // Call this after Build so the mover already exists. Each switch to IDLE records the
        // waypoint closest to the tank at that moment.
        tank.GetComponent<TankEnemyMoveToPoint>().DelegateStateChanged += s =>
        {
            if (s == TankEnemyMoveToPoint.StateMove.IDLE)
                stops.Add(ws.OrderBy(w => Vector3.Distance(w.transform.position, tank.transform.position)).First());
        };
        return stops;
    }

    // The tank heads for the nearest waypoint, walks the road to its end and turns back.
    [Fact]
    public void Job21_EnemyMovement()
    {
        WayPoint[] ws = null;
        GameObject tank = null;
        EngineHost.Build(() =>
        {
            // Three points on y = 2 with the tank at the origin, so (0, 2) is the nearest point
            // and the walk starts there.
            ws = Road(V(0, 2), V(3, 2), V(6, 2));
            tank = Object.Instantiate(Tank(S.MOVE_WAYPOINTS));
        });
        List<WayPoint> stops = Stops(tank, ws);
        Tick(1000);
        // The expected stops go out to the last point and then back the same way. Take(5) ignores
        // any stops after that.
        Assert.Equal(new[] { ws[0], ws[1], ws[2], ws[1], ws[0] }, stops.Take(5));
    }

    // A one-point road goes on over its bridge, WAIT_AND_MOVE_NEXT holds the tank, END_ROAD ends the walk.
    [Fact]
    public void WayPoints_BridgeWaitAndEndRoad()
    {
        WayPoint[] a = null, b = null;
        GameObject tank = null;
        EngineHost.Build(() =>
        {
            a = Road(V(0, 2));
            b = Road(V(3, 2), V(6, 2), V(6, 5));
            // Road a has a single point, so the tank can only continue to road b through this
            // bridge.
            a[0].m_way_point_bridge = b[0];
            b[1].m_state_way_point = WayPoint.StateWayPoint.WAIT_AND_MOVE_NEXT;
            b[1].m_wait_second = 2;
            b[2].m_state_way_point = WayPoint.StateWayPoint.END_ROAD;
            tank = Object.Instantiate(Tank(S.MOVE_WAYPOINTS));
        });
        List<WayPoint> stops = Stops(tank, a[0], b[0], b[1], b[2]);
        // The third stop is b[1], where the two-second wait begins.
        TickUntil(() => stops.Count == 3);
        Tick(75);
        // 75 ticks after arriving, the tank must still be within 0.5 of b[1].
        Assert.InRange(Vector3.Distance(tank.transform.position, b[1].transform.position), 0, 0.5f);
        Tick(1000);
        // Exactly four stops: END_ROAD at b[2] stops the walk with no turn back.
        Assert.Equal(new[] { a[0], b[0], b[1], b[2] }, stops);
    }

    // set_state swaps the behaviour component; MOVE_TO_PLAYER drives up to the stop distance of the player.
    [Fact]
    public void TankEnemyAI_SwitchesBehaviourAndChasesPlayer()
    {
        GameObject tank = null, player = null;
        EngineHost.Build(() =>
        {
            tank = Object.Instantiate(Tank(S.MOVE_WAYPOINTS));
            player = Player(V(0, 7));
        });
        TankEnemyAI ai = tank.GetComponent<TankEnemyAI>();
        // Starting in MOVE_WAYPOINTS is enough to add this behaviour component.
        Assert.NotNull(tank.GetComponent<MoveToWayPointsState>());
        ai.set_state(S.MOVE_TO_PLAYER);
        Tick(400);
        // The old component is checked only after ticks, because a destroyed component lingers
        // until its frame ends.
        Assert.Null(tank.GetComponent<MoveToWayPointsState>());
        Assert.NotNull(tank.GetComponent<MoveToPlayerState>());
        // The player stands at (0, 7) and the tank starts at the origin. It stops 1.8 to 2.4 away,
        // so about y = 4.6 to 5.2.
        Assert.InRange(Vector3.Distance(tank.transform.position, player.transform.position), 1.8f, 2.4f);
        ai.set_state(S.MOVE_RANDOM);
        Tick();
        Assert.Null(tank.GetComponent<MoveToPlayerState>());
        Assert.NotNull(tank.GetComponent<MoveRandomState>());
        Vector3 at = tank.transform.position;
        // Random movement is proved by waiting up to 500 ticks for a move of more than 0.9.
        TickUntil(() => Vector3.Distance(at, tank.transform.position) > 0.9f, 500);
        Assert.True(Vector3.Distance(at, tank.transform.position) > 0.9f);
        ai.set_state(S.STAND);
        Tick();
        Assert.Null(tank.GetComponent<MoveRandomState>());
    }

    // Once its body is seen by the camera the turret turns to the player in range and shoots; unseen it stops.
    [Fact]
    public void Job22_EnemyTurret()
    {
        GameObject prefab = Tank(), tank = null, cam = null;
        // The component goes on the body of the prefab, so every clone carries it.
        prefab.transform.Find("body").gameObject.AddComponent<TestCameraVisible>();
        EngineHost.Build(() =>
        {
            tank = Object.Instantiate(prefab);
            Player(V(5, 0));
            cam = Go("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            // At (0, 30) the camera does not see the tank's body, and the turret stays idle.
            cam.transform.position = V(0, 30);
        });
        int hits = 0;
        // Counts the damage-text messages sent while the turret shoots the player.
        Messenger<Vector3, string>.AddListener("TxR", (p, d) => hits++);
        Transform turret = tank.transform.Find("turret");
        Tick(250);
        // Unseen, the turret keeps its starting upward direction and no hit happens.
        Assert.True(turret.up.y > 0.99f && hits == 0);
        cam.transform.position = Vector3.zero;
        Tick(250);
        // The player is at (5, 0), so turret.up along +x means the turret has turned to face it.
        Assert.True(turret.up.x > 0.99f && hits > 0);
        cam.transform.position = V(0, 30);
        // The 100 ticks let bullets already in flight land before the count is taken.
        Tick(100);
        int seen = hits;
        Tick(250);
        Assert.Equal(seen, hits);
    }

    // find_target: a player beyond m_radius_find_player or behind a wall is not tracked.
    [Fact]
    public void Turret_RangeAndWallBlockSight()
    {
        GameObject tank = null, player = null, wall = null;
        EngineHost.Build(() =>
        {
            tank = Object.Instantiate(Tank());
            // At 8.5 the player is beyond the search radius. With this prefab the radius lies
            // between 6 and 8.5.
            player = Player(V(8.5f, 0));
            wall = Go("Wall");
            wall.transform.position = V(3, 0);
            wall.AddComponent<BoxCollider2D>();
            // The wall starts inactive so that the first phase tests only range.
            wall.SetActive(false);
        });
        Transform turret = tank.transform.Find("turret");
        Tick(250);
        Assert.True(turret.up.y > 0.99f);
        player.transform.position = V(6, 0);
        // The player is now in range, but the wall at x = 3 lies on the line between them.
        wall.SetActive(true);
        Tick(300);
        Assert.True(turret.up.y > 0.99f);
        wall.SetActive(false);
        Tick(300);
        // With the wall gone, the turret turns to the player at +x.
        Assert.True(turret.up.x > 0.99f);
    }

    // Entering an EnemyCreator spawns its tank once under Level/Enemy with the set health, speed, damage and state.
    [Fact]
    public void Job23_Spawners()
    {
        GameObject level = null, player = null, prefab = Tank();
        EnemyCreator ec = null;
        ToLevelObject lo = null;
        EngineHost.Build(() =>
        {
            level = Builders.Level();
            // The name "Enemy" matches the Level child that Builders.Level makes.
            lo = Go("Spawners").AddComponent<ToLevelObject>();
            lo.m_name_object = "Enemy";
            ec = Trigger("EnemyCreator", V(0, 5)).AddComponent<EnemyCreator>();
            ec.m_enemy_tank = prefab;
            ec.m_healt = 70;
            ec.m_speed = 300;
            ec.m_damage = 25;
            ec.m_state_tank = S.MOVE_RANDOM;
            player = Player(V(10, 0));
        });
        Transform enemies = level.transform.Find("Enemy");
        // After Build, both the spawner and the EnemyCreator sit under Level/Enemy, although the
        // test created them at the scene root.
        Assert.True(ec.transform.parent == enemies && lo.transform.parent == enemies);
        Tick(5);
        // With the player at (10, 0), nothing spawns.
        Assert.Null(enemies.Find("Tank(Clone)"));
        // This moves the player next to the creator's one-unit box at (0, 5).
        player.transform.position = V(0, 4.2f);
        Tick(2);
        // The creator deactivates itself after spawning, so it spawns only once.
        Assert.False(ec.gameObject.activeSelf);
        Transform t = enemies.Find("Tank(Clone)");
        EnemyStatsScript st = t.GetComponent<EnemyStatsScript>();
        // The spawned tank takes the health, speed and damage set on the creator, replacing the
        // prefab's speed of 100.
        Assert.Equal((70f, 300f, 25), (st.m_health, st.m_BaseSpeed, st.m_damage));
        // The gun's damage is set from m_damage as well.
        Assert.Equal(25, t.Find("turret/gun").GetComponent<GunScript>().Damage);
        Assert.Equal(V(0, 5), t.position);
        // The MOVE_RANDOM state given to the creator is applied, which adds MoveRandomState.
        Assert.NotNull(t.GetComponent<MoveRandomState>());
    }

    // A spawner building with its camera-bounds trigger, effect animator, tanks parent.
    static T Building<T>(Vector3 at, string fx) where T : MonoBehaviour
    {
        GameObject go = Go(typeof(T).Name);
        go.transform.position = at;
        // The effect child sits 3 units below the building. CallingBuilding uses it as its spawn
        // point, which the test checks with the position (0, -3).
        At<Animator>(go, fx).transform.localPosition = V(0, -3);
        // Spawned tanks are parented under this "tanks" child.
        Child(go, "tanks");
        GameObject bounds = Child(go, "TestCameraBounds");
        bounds.AddComponent<TestCameraBounds>();
        // The camera-bounds child is a trigger, so the camera box can enter it.
        bounds.AddComponent<BoxCollider2D>().isTrigger = true;
        return go.AddComponent<T>();
    }

    // CallingBuilding and HangarBuilding spawn while the camera is in their bounds, one tank an interval up to
    // their cap, go on for ten seconds after it leaves, and hand their tanks to the level when disabled.
    [Fact]
    public void CallingAndHangar_SpawnWhileCameraInBoundsUpToCap()
    {
        GameObject level = null, cam = null, prefab = Tank();
        CallingBuilding cb = null;
        HangarBuilding hb = null;
        EngineHost.Build(() =>
        {
            level = Builders.Level();
            cb = Building<CallingBuilding>(V(0, 0), "fx_teleport");
            cb.m_list_position_create.Add(cb.transform.Find("fx_teleport").gameObject);
            cb.m_list_create_tank.Add(prefab);
            // One tank per interval. No cap is set, so CallingBuilding's own default applies,
            // which these asserts show to be 2.
            cb.m_time_create_tank = 1;
            hb = Building<HangarBuilding>(V(20, 0), "Gate");
            hb.m_list_create_tank.Add(prefab);
            hb.m_time_create_tank = 1;
            hb.m_max_tanks = 1;
            // A 25-unit trigger box far from both buildings stands in for the camera view. Its
            // Rigidbody2D lets trigger contacts register.
            cam = Trigger("CameraBounds", V(50, 50), 25);
            cam.AddComponent<Rigidbody2D>();
        });
        Transform ct = cb.transform.Find("tanks"), ht = hb.transform.Find("tanks");
        Animator fx = cb.transform.Find("fx_teleport").GetComponent<Animator>(), gate = hb.transform.Find("Gate").GetComponent<Animator>();
        Tick(100);
        // With the camera away, the teleport animator has never entered a state.
        Assert.Null(fx.currentState);
        // The box now spans x from -2.5 to 22.5, covering both buildings.
        cam.transform.position = V(10, 0);
        Tick(210);
        // The open animations run before any tank appears.
        Assert.Equal(("Teleport", 0, "Gate", 0), (fx.currentState, ct.childCount, gate.currentState, ht.childCount));
        Tick(30);
        // The tank appears as the teleport closes, and it starts with random movement.
        Assert.Equal(("Teleport_close", 1), (fx.currentState, ct.childCount));
        Assert.Equal(V(0, -3), ct.GetChild(0).position);
        Assert.NotNull(ct.GetChild(0).GetComponent<MoveRandomState>());
        Tick(30);
        Assert.Equal(("GateClose", 1), (gate.currentState, ht.childCount));
        Tick(400);
        // Calling holds 2 and Hangar holds 1, its m_max_tanks, after 400 more ticks.
        Assert.Equal((2, 1), (ct.childCount, ht.childCount));
        cam.transform.position = V(50, 50);
        Kill(ct.GetChild(0));
        Tick(400);
        // The camera has left, but the loss is refilled within the grace period.
        Assert.Equal(2, ct.childCount);
        Kill(ct.GetChild(0));
        Tick(500);
        // After the grace period, a second loss is not replaced.
        Assert.Equal(1, ct.childCount);
        cb.gameObject.SetActive(false);
        Assert.Equal(0, ct.childCount);
        // Disabling the building hands its remaining tank to Level/Enemy. The hangar's tank stays
        // under the hangar.
        Assert.Equal(1, level.transform.Find("Enemy").childCount);
    }

    // Trap_1 makes at most m_max_tanks, then closes its gate and ends when they are dead; SimpleTeleportTank
    // keeps m_tank_together alive until m_max_tanks were made, then ends too.
    [Fact]
    public void TrapAndTeleport_TotalAndLiveLimits()
    {
        // SimpleTeleportTank plays this animation prefab when it calls a tank.
        GameObject prefab = Tank(), fx = EngineHost.NewPrefab("Teleport");
        fx.AddComponent<Animator>();
        Trap_1 trap = null;
        SimpleTeleportTank tele = null;
        EngineHost.Build(() =>
        {
            // A 3-unit trap centred on the player, who starts inside it.
            trap = Trigger("Trap", V(0, 0), 3).AddComponent<Trap_1>();
            Child(trap.gameObject, "fx_teleport").AddComponent<Animator>();
            // The trap spawns its tanks at this point.
            Child(trap.gameObject, "Positions/p").transform.position = V(0, -3);
            Child(trap.gameObject, "Tanks");
            Child(trap.gameObject, "Gate");
            trap.m_list_create_tank.Add(prefab);
            trap.m_time_create_tank = 1;
            tele = Go("Teleport").AddComponent<SimpleTeleportTank>();
            Child(tele.gameObject, "Tanks");
            tele.m_list_position_create.Add(Child(tele.gameObject, "p").transform);
            tele.transform.position = V(20, 0);
            tele.m_list_create_tank.Add(prefab);
            tele.m_teleport_animation = fx;
            tele.m_time_create_tank = 4;
            tele.m_max_tanks = 2;
            tele.m_tank_together = 1;
            Player(V(0, 0));
        });
        Transform gate = trap.transform.Find("Gate"), tt = trap.transform.Find("Tanks"), st = tele.transform.Find("Tanks");
        Assert.False(gate.gameObject.activeSelf);
        Tick();
        // One tick with the player inside closes the gate, which was inactive in the built scene.
        Assert.True(gate.gameObject.activeSelf);
        Tick(450);
        // After 450 ticks the trap holds 2 tanks and the teleport holds 1, its m_tank_together.
        Assert.Equal((2, 1), (tt.childCount, st.childCount));
        // ToArray takes a snapshot first, because killing tanks changes the children being walked.
        foreach (Transform t in tt.Cast<Transform>().Concat(st.Cast<Transform>()).ToArray()) Kill(t);
        Tick(200);
        // The trap makes no more tanks. The teleport replaces its dead tank with its second and
        // last one (m_max_tanks 2).
        Assert.Equal((0, 1), (tt.childCount, st.childCount));
        Assert.False(gate.gameObject.activeSelf);
        // When done, the trap opens its gate and removes its own component.
        Assert.Null(trap.GetComponent<Trap_1>());
        Kill(st.GetChild(0));
        Tick(200);
        // After making m_max_tanks tanks and losing them, the teleport removes its component too.
        Assert.Null(tele.GetComponent<SimpleTeleportTank>());
        Assert.Equal(0, st.childCount);
    }

    // TrapBoss_1 calls a tank each m_time_player_to_zone the player stays in its zone, while fewer than
    // m_tank_together are there; leaving the zone stops it.
    [Fact]
    public void TrapBoss_SpawnsWhilePlayerStaysInZone()
    {
        GameObject prefab = Tank(), fx = EngineHost.NewPrefab("Teleport"), player = null;
        fx.AddComponent<Animator>();
        TrapBoss_1 trap = null;
        EngineHost.Build(() =>
        {
            // The zone is 6 units wide around the origin. The player at (10, 0) starts outside it.
            trap = Trigger("TrapBoss", V(0, 0), 6).AddComponent<TrapBoss_1>();
            Child(trap.gameObject, "Tanks");
            trap.m_list_position_create.Add(trap.transform);
            trap.m_list_create_tank.Add(prefab);
            trap.m_teleport_animation = fx;
            trap.m_time_player_to_zone = 2;
            player = Player(V(10, 0));
        });
        Transform tanks = trap.transform.Find("Tanks");
        player.transform.position = V(2, 0);
        Tick(120);
        // With m_time_player_to_zone = 2, the player has not yet stayed long enough after 120
        // ticks; one tank appears by tick 140.
        Assert.Equal(0, tanks.childCount);
        Tick(20);
        Assert.Equal(1, tanks.childCount);
        Tick(200);
        // No second tank is called while one is alive, which is within the default
        // m_tank_together.
        Assert.Equal(1, tanks.childCount);
        player.transform.position = V(10, 0);
        Kill(tanks.GetChild(0));
        Tick(300);
        // The player has left, so the dead tank is not replaced.
        Assert.Equal(0, tanks.childCount);
    }

    // The first boss as its prefab holds it: turret/gun with laser, machine guns, rocket guns and small turret.
    static GameObject Boss(Attak attak)
    {
        GameObject b = Go("Boss");
        b.tag = "Enemy";
        b.layer = LayerMask.NameToLayer("Enemy");
        Child(b, "body").AddComponent<SpriteRenderer>().sprite = Builders.Sprite;
        Builders.Particles(b, "burning");
        GameObject gun = Child(b, "turret/gun");
        // Puts the gun 1.3 units forward of the boss centre.
        gun.transform.localPosition = V(0, 1.3f);
        gun.AddComponent<GunBoss_1>();
        GameObject laser = Child(gun, "LaserGun");
        Child(laser, "Laser").AddComponent<LineRenderer>();
        At<SpriteRenderer>(laser, "boss_1_gun_laser");
        At<SpriteRenderer>(laser, "boss_1_gun_laser_flash");
        laser.AddComponent<LaserGun>().m_anim_explosion_prefab = EngineHost.NewPrefab("LaserHit");
        // Both machine guns share one bullet prefab, and both rocket guns share another.
        At<BossMachineGun>(gun, "MashineGun_1").Bullet = At<BossMachineGun>(gun, "MashineGun_2").Bullet = Bullet("Mg");
        At<BossRocketGun>(gun, "RocketGun_1").Bullet = At<BossRocketGun>(gun, "RocketGun_2").Bullet = Bullet("Rocket");
        Child(gun, "SmallTurret/SmallGun/Pos");
        At<BossSmallTurret>(gun, "SmallTurret").Bullet = Bullet("Small");
        b.AddComponent<Rigidbody2D>();
        b.AddComponent<CircleCollider2D>().radius = 1;
        b.AddComponent<DamageScript>();
        b.AddComponent<ScoreThrowValue>().m_score = 5000;
        BossStatsScript st = b.AddComponent<BossStatsScript>();
        st.m_health = 1000;
        // With a speed of 0 the boss does not drive, so its position stays fixed for the contact
        // test.
        st.m_BaseSpeed = 0;
        st.AnimExplosion = EngineHost.NewPrefab("Explosion");
        b.AddComponent<TankEnemyMoveToPoint>();
        // The attack list holds only the attack being tested.
        b.AddComponent<BossManager_1>().m_list_boss_attak = new List<Attak> { attak };
        b.AddComponent<BossContactPlayer>();
        return b;
    }

    // Entering the activator opens its gate and wakes the boss, which attacks; touching it hurts; its death ends the fight.
    [Fact]
    public void Job24_BossFight()
    {
        GameObject boss = null, act = null, player = null;
        EngineHost.Build(() =>
        {
            boss = Boss(Attak.TO_PLAYER_MACHINEGUN);
            // A one-unit activator box at (0, 9). The player at (0, 6) starts outside it.
            act = Trigger("BossActivator", V(0, 9));
            Child(act, "Gate");
            act.AddComponent<BossActivator>();
            player = Player(V(0, 6));
        });
        float hit = 0;
        int score = 0;
        // Keeps the largest damage value parsed from the damage-text messages.
        Messenger<Vector3, string>.AddListener("TxR", (p, d) => hit = Math.Max(hit, float.Parse(d)));
        Messenger<int>.AddListener("pl1_sc", s => score += s);
        GameObject gate = act.transform.Find("Gate").gameObject;
        Tick(150);
        Assert.False(gate.activeSelf);
        // Before activation the boss neither closes its gate nor fires.
        Assert.Null(GameObject.Find("Mg(Clone)"));
        player.transform.position = V(0, 9);
        Tick();
        // One tick inside the activator is enough; the gate stays closed after the player leaves.
        player.transform.position = V(0, 6);
        Assert.True(gate.activeSelf);
        Tick(100);
        Assert.NotNull(GameObject.Find("Mg(Clone)"));
        // At 1.4 from the boss centre the player touches the boss's collider, which has a radius
        // of 1.
        player.transform.position = V(0, 1.4f);
        Tick();
        // The contact hit must be between 140 and 200.
        Assert.InRange(hit, 140, 200);
        boss.GetComponent<DamageScript>().Damage(2000, TO.ENEMY);
        Tick();
        // The score comes from the boss's ScoreThrowValue of 5000.
        Assert.Equal(5000, score);
        // Both objects are destroyed, so their Unity null checks now hold.
        Assert.True(boss == null && act == null);
    }

    // The boss waits for BossActivate, runs its attack list, and once burning (under 10% health) ends the
    // running attack in the last phase: laser, machine guns and rockets together. Restarting the laser
    // returns its impact effect.
    [Fact]
    public void Boss_AttackListThenRageWhenBurning()
    {
        GameObject boss = null;
        EngineHost.Build(() =>
        {
            boss = Boss(Attak.TO_PLAYER_LASER);
            Player(V(0, 6));
        });
        SpriteRenderer laser = boss.transform.Find("turret/gun/LaserGun/boss_1_gun_laser").GetComponent<SpriteRenderer>();
        Tick(100);
        Assert.False(laser.enabled);
        Messenger.Broadcast("BossActivate");
        Tick(150);
        Assert.True(laser.enabled);
        // Only the laser attack is listed, so no machine-gun bullet appears.
        Assert.Null(GameObject.Find("Mg(Clone)"));
        // 950 of 1000 leaves 50, or 5 percent, so the burning particles start at once, without a
        // tick.
        boss.GetComponent<DamageScript>().Damage(950, TO.ENEMY);
        Assert.True(boss.transform.Find("burning/ParticleFlames").GetComponent<ParticleSystem>().isPlaying);
        // Rockets mark the last phase, in which the laser and machine guns also fire.
        TickUntil(() => GameObject.Find("Rocket(Clone)") != null);
        Assert.True(laser.enabled);
        Assert.NotNull(GameObject.Find("Mg(Clone)"));
        GameObject hit = GameObject.Find("LaserHit(Clone)");
        boss.GetComponentInChildren<LaserGun>().StartLaser();
        // Restarting the laser deactivates its existing hit effect.
        Assert.False(hit.activeSelf);
    }
}
