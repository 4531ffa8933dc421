/*
 * Spawns enemy tanks at random teleport points while its camera-bounds trigger reports a collider
 * inside. ENTER restarts the spawn loop, and EXIT schedules a full stop ten seconds later. A new
 * ENTER before then cancels that pending stop, because it also stops all coroutines. Each spawn
 * plays the teleport effect, waits half a second, takes a pooled tank, parents it under the tanks
 * child and sets its AI state. The child count under tanks is what caps the number of tanks. On
 * disable, all tanks still under that parent are moved to the level's Enemy layer object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CallingBuilding : MonoBehaviour
{
    Transform m_parent_tanks;

    public float m_time_create_tank = 6;
    public int m_max_tanks = 2;
    public List<GameObject> m_list_position_create = new List<GameObject>();
    public List<GameObject> m_list_create_tank = new List<GameObject>();
    public TankEnemyAI.StateTank m_state_tank = TankEnemyAI.StateTank.MOVE_RANDOM;

    Animator m_teleport_animator;
    Transform m_enemy_layer_to_level_object;

    TestCameraBounds m_test_camera_bounds;

    void Awake()
    {
        m_teleport_animator = transform.Find("fx_teleport").GetComponent<Animator>();
        m_parent_tanks = transform.Find("tanks");
        // Adds 3 seconds to the inspector interval. Example: 6 becomes 9 seconds before the first
        // spawn check and between later ones.
        m_time_create_tank += 3;

        m_enemy_layer_to_level_object = ToLevelObject.get_layer_in_level("Enemy");

        m_test_camera_bounds = transform.Find("TestCameraBounds").GetComponent<TestCameraBounds>();
    }

    void StateChanged(TestCameraBounds.State s)
    {
        switch (s)
        {
            case TestCameraBounds.State.ENTER: StopAllCoroutines(); StartCoroutine(CreateTank()); break;
            case TestCameraBounds.State.EXIT: StartCoroutine(StopCreateTank()); break;
            default: break;
        }
    }

	/// <summary>
	/// StopAllCoroutines ends this coroutine, the spawn loop and any SpawnTank still waiting.
	/// </summary>
	IEnumerator StopCreateTank()
	{
	    yield return new WaitForSeconds(10);
		StopAllCoroutines();
	}

    void OnEnable()
    {
        if (m_test_camera_bounds != null)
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

        // Unity object truth test: this is skipped when the Enemy layer lookup produced no live
        // object.
        if (m_enemy_layer_to_level_object)
        {
            // Children are copied to a list first, because re-parenting while iterating the tanks
            // transform would change that iteration.
            List<Transform> transform_enemy = new List<Transform>();
            foreach (Transform enemy in m_parent_tanks)
            {
                transform_enemy.Add(enemy);
            }

            foreach (Transform enemy in transform_enemy)
            {
                enemy.transform.parent = m_enemy_layer_to_level_object;
            }
        }
    }

    IEnumerator CreateTank()
    {
        // With no tank prefabs or no spawn points there is nothing to pick, so the loop never
        // starts.
        if ((m_list_create_tank.Count <= 0) || (m_list_position_create.Count <= 0))
            yield break;

        yield return new WaitForSeconds(m_time_create_tank);
        while (true)
        {
            // Only tanks already parented under tanks count toward the cap. A SpawnTank still in
            // its half-second wait is not counted yet.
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
        //Выбор захода 
        Vector3 pos = m_list_position_create[Random.Range(0, m_list_position_create.Count)].transform.position;
        // The effect is moved to the chosen point before it plays, so the effect and the tank
        // appear at the same place.
        m_teleport_animator.transform.position = pos;
        m_teleport_animator.Play("Teleport");

        yield return new WaitForSeconds(0.5f);

        GameObject tank = SimplePool.Spawn(m_list_create_tank[Random.Range(0, m_list_create_tank.Count)], pos, transform.rotation);
        // The childCount cap and the re-parenting in OnDisable both depend on this parent.
        tank.transform.parent = m_parent_tanks;

        TankEnemyAI tank_enemy_ai = tank.transform.GetComponent<TankEnemyAI>();
        if (tank_enemy_ai != null)
        {
            tank_enemy_ai.set_state(m_state_tank);
        }
       

        m_teleport_animator.Play("Teleport_close");
    }
}
