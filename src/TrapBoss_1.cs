/*
 * Spawns enemy tanks while the player stays in this trigger zone. After every
 * m_time_player_to_zone seconds, one tank is teleported in at a random spawn point if fewer than
 * m_tank_together tanks sit under the Tanks child. Leaving the zone stops the timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrapBoss_1 : MonoBehaviour {
    public TankEnemyAI.StateTank m_state_tank;

    public float m_time_player_to_zone = 10f;
    public int m_tank_together = 1;
    public GameObject m_teleport_animation;

    Transform m_parent_tanks;
    GameObject m_player;

    public List<GameObject> m_list_create_tank = new List<GameObject>();
    public List<Transform> m_list_position_create = new List<Transform>();
    void Awake() {
        m_parent_tanks = transform.Find("Tanks");
    }

    void OnTriggerEnter2D(Collider2D other) {
        // Trigger colliders of other objects are ignored, so only a solid Player collider counts.
        if (other.isTrigger) {
            return;
        }

        if (other.tag == "Player") {
            m_player = other.gameObject;
            // Started by name so the string StopCoroutine on exit can stop it.
            StartCoroutine("CheckPlayerTimeInZone");
            Debug.Log("Player in zone");
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if (other.isTrigger) {
            return;
        }

        // Only the same player object that started the timer can stop it by leaving.
        if (other.tag == "Player" && m_player == other.gameObject) {
            m_player = null;
            StopCoroutine("CheckPlayerTimeInZone");

            Debug.Log("Player left zone");
        }
    }

    IEnumerator CheckPlayerTimeInZone() {
        yield return new WaitForSeconds(m_time_player_to_zone);

        // With the defaults, at most one tank is kept, checked every 10 seconds.
        if (m_parent_tanks.childCount < m_tank_together) {
            StartCoroutine(SpawnTank());
        }

        // Restarts itself under the same name, keeping the loop stoppable by name.
        StartCoroutine("CheckPlayerTimeInZone");
    }

    IEnumerator SpawnTank() {
        Vector3 pos = m_list_position_create[Random.Range(0, m_list_position_create.Count)].transform.position;

        Animator teleport = SimplePool.Spawn(m_teleport_animation, pos,
            m_teleport_animation.transform.rotation).GetComponent<Animator>();
        if (teleport != null) {
            teleport.Play("Teleport");
        }

        yield return new WaitForSeconds(0.5f);

        GameObject tank = SimplePool.Spawn(m_list_create_tank[Random.Range(0, m_list_create_tank.Count)],
        pos, transform.rotation);

        // Parenting under Tanks is what the child count above measures.
        tank.transform.parent = m_parent_tanks;
        TankEnemyAI tank_enemy_ai = tank.transform.GetComponent<TankEnemyAI>();
        if (tank_enemy_ai != null) {
            tank_enemy_ai.set_state(m_state_tank);
        }

        if (teleport != null) {
            teleport.Play("Teleport_close");
        }
    }
}
