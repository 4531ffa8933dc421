/*
 * Spawns enemy tanks from a single gate position while its camera-bounds trigger reports a
 * collider inside. ENTER restarts the loop, and EXIT stops everything ten seconds later unless
 * another ENTER comes first. Each spawn opens the gate, waits three seconds, then places a random
 * pooled tank at the gate. The tank is parented under tanks, which caps the count at m_max_tanks,
 * and its AI state is set. On disable, remaining tanks are handed to the level's Enemy layer
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HangarBuilding : MonoBehaviour 
{
    Transform m_parent_tanks;
    Vector3 m_position_create;

    public float m_time_create_tank = 3;
    public int m_max_tanks = 4;
    public List<GameObject> m_list_create_tank = new List<GameObject>();
    public TankEnemyAI.StateTank m_state_tank = TankEnemyAI.StateTank.MOVE_RANDOM;

    Animator m_gate_animator;
    Transform m_enemy_layer_to_level_object;

    TestCameraBounds m_test_camera_bounds;

    void Awake() 
    {
        m_parent_tanks = transform.Find("tanks");
        m_gate_animator = transform.Find("Gate").GetComponent<Animator>();
        // All tanks appear at the gate's position, which is read once in Awake.
        m_position_create = m_gate_animator.transform.position;

        // Example: the default 3 becomes 6, so the first check comes after 3 s and later checks
        // come every 6 s.
        m_time_create_tank += 3;

        m_enemy_layer_to_level_object = ToLevelObject.get_layer_in_level("Enemy");

        m_test_camera_bounds = transform.Find("TestCameraBounds").GetComponent<TestCameraBounds>();
    }

    void StateChanged(TestCameraBounds.State state)
    {
        switch (state)
        {
            case TestCameraBounds.State.ENTER: StopAllCoroutines(); StartCoroutine(CreateTank()); break;
            case TestCameraBounds.State.EXIT: StartCoroutine(StopCreateTank()); break;
            default: break;
        }
    }

    void OnEnable()
    {
        if(m_test_camera_bounds != null)
        {
            m_test_camera_bounds.DelegateStateChanged += new TestCameraBounds.CurentStateDelegate(StateChanged);
        }
    }

    void OnDisable()
    {
        if (m_test_camera_bounds != null)
        {
            m_test_camera_bounds.DelegateStateChanged -= new TestCameraBounds.CurentStateDelegate(StateChanged);
        }

        if(m_enemy_layer_to_level_object)
        {
            // The children are collected before any are moved, so re-parenting does not disturb
            // the loop over tanks.
            List<Transform> transform_enemy = new List<Transform>();
            foreach(Transform enemy in m_parent_tanks)
            {
                transform_enemy.Add(enemy);
            }

            foreach(Transform enemy in transform_enemy)
            {
                enemy.transform.parent = m_enemy_layer_to_level_object;
            }
        }
    }

	IEnumerator StopCreateTank()
	{
	    yield return new WaitForSeconds(10);
		StopAllCoroutines();
	}

    IEnumerator CreateTank()
    {
        // Without prefabs there is nothing to spawn; unlike the calling building, no position list
        // is needed.
        if (m_list_create_tank.Count <= 0)
            yield break;

        yield return new WaitForSeconds(m_time_create_tank / 2);
        while (true)
        {
            // A tank still behind the three-second gate wait is not yet a child, so it does not
            // count toward the cap.
            if (m_parent_tanks.childCount < m_max_tanks)
            {
                StopCoroutine(SpawnTank());
                StartCoroutine(SpawnTank());
            }
            yield return new WaitForSeconds(m_time_create_tank);
        }
    }

    IEnumerator SpawnTank()
    {
        m_gate_animator.Play("Gate");

        // Gives the gate animation three seconds before the tank appears.
        yield return new WaitForSeconds(3f);

        GameObject tank = SimplePool.Spawn(m_list_create_tank[Random.Range(0, m_list_create_tank.Count)], m_position_create, transform.rotation);
        tank.transform.parent = m_parent_tanks;

        TankEnemyAI tank_enemy_ai = tank.transform.GetComponent<TankEnemyAI>();
        if (tank_enemy_ai != null)
        {
            tank_enemy_ai.set_state(m_state_tank);
        }

        m_gate_animator.Play("GateClose");
    }
}
