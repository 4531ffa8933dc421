/*
 * Activates Gate and teleports in up to m_max_tanks enemy tanks the first time anything enters its
 * trigger. Once those tanks are gone, it deactivates the gate and removes itself. Spawn points are
 * the children of Positions; each spawn moves the teleport effect there, waits half a second, then
 * takes a pooled tank and sets its start state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Trap_1 : MonoBehaviour {
    Animator m_teleport_animator;
    Transform m_parent_tanks, m_gate;
    // THIS IS THE TIME THE TANK WILL WAIT TO SPAWN
    public float m_time_create_tank = 3f;
    public int m_max_tanks = 2;
    // THIS IS THE STATE THE TANK WILL START TO PLAY
    public TankEnemyAI.StateTank m_state_tank = TankEnemyAI.StateTank.MOVE_RANDOM;

    //FOR CREATE TANK
    public List<GameObject> m_list_create_tank = new List<GameObject>();
    List<Transform> m_list_position_create = new List<Transform>();
    bool m_is_activate = false;
    void Awake() {
        // Adds three seconds, so the default gives six seconds before the first spawn and between
        // checks.
        m_time_create_tank += 3f;

        m_teleport_animator = transform.Find("fx_teleport").GetComponent<Animator>();

        foreach (Transform trans in transform.Find("Positions").transform) {
            m_list_position_create.Add(trans);
        }

        m_parent_tanks = transform.Find("Tanks");
        m_gate = transform.Find("Gate");
        if (m_gate != null) {
            m_gate.gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        // The flag is never reset, so the trap runs once; any collider, trigger or not, sets it
        // off.
        if (m_is_activate == false) {
            m_is_activate = true;
            StopAllCoroutines();
            StartCoroutine(CreateTank());
        }
    }

    IEnumerator CreateTank() {
        // Without prefabs or spawn points nothing happens and the gate stays inactive.
        if (m_list_create_tank.Count <= 0 || m_list_position_create.Count <= 0) {
            yield break;
        }
        int count_tank_created = 0;
        if (m_gate != null) {
            m_gate.gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(m_time_create_tank);
        while (true) {
            // Both the live count and the total made must be below the limit; with m_max_tanks 2,
            // at most two tanks are ever spawned.
            if (m_parent_tanks.childCount < m_max_tanks && count_tank_created < m_max_tanks) {
                StopCoroutine(SpawnTank());
                StartCoroutine(SpawnTank());
                count_tank_created++;
            } else if (m_parent_tanks.childCount <= 0) {
                if (m_gate != null) {
                    m_gate.gameObject.SetActive(false);
                }
                // Destroys only this component; the trap's objects stay in the scene.
                Destroy(this);
                yield return null;
            }

            yield return new WaitForSeconds(m_time_create_tank);
        }
    }

    IEnumerator SpawnTank() {
        Vector3 pos = m_list_position_create[Random.Range(0, m_list_position_create.Count)].transform.position;
        m_teleport_animator.transform.position = pos;
        m_teleport_animator.Play("Teleport");

        yield return new WaitForSeconds(0.5f);

        GameObject tank = SimplePool.Spawn(m_list_create_tank[Random.Range(0, m_list_create_tank.Count)],
        pos, transform.rotation);
        tank.transform.parent = m_parent_tanks;
        TankEnemyAI tank_enemy_ai = tank.transform.GetComponent<TankEnemyAI>();
        if (tank_enemy_ai != null) {
            tank_enemy_ai.set_state(m_state_tank);
        }

        m_teleport_animator.Play("Teleport_close");
    }
}
