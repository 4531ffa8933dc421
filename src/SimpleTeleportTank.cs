/*
 * Spawns enemy tanks through a teleport effect. A coroutine started in Start checks every
 * m_time_create_tank seconds how many children sit under the child named Tanks. While that count
 * is below m_tank_together and fewer than m_max_tanks have been started, it launches SpawnTank.
 * SpawnTank picks a random spawn point and prefab, plays the teleport animation, waits half a
 * second, then parents the new tank under Tanks so the next check counts it. Once the cap blocks
 * new spawns and Tanks is empty, the component removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleTeleportTank : MonoBehaviour
{
    public GameObject m_teleport_animation; 
    private Transform m_parent_tanks;

    public float m_time_create_tank = 5F;

    public int m_max_tanks = 20;    // максимальное кол-во создаваемых танков
    public int m_tank_together = 3;  // сколько танков существует одновременно

    public TankEnemyAI.StateTank m_state_tank = TankEnemyAI.StateTank.MOVE_RANDOM;


    public List<GameObject> m_list_create_tank = new List<GameObject>();
    public List<Transform> m_list_position_create = new List<Transform>();

    private void Awake()
    {
        m_parent_tanks = transform.Find("Tanks");

    }

    private void Start()
    {
        StartCoroutine(CreateTank());
    }

    private IEnumerator CreateTank()
    {
        // With no prefabs or no spawn points, the coroutine ends at once and nothing is spawned.
        if ((m_list_create_tank.Count <= 0) || (m_list_position_create.Count <= 0))
        {
            yield break;
        }
        int count_tank_created = 0;
        // Ждем пока не закончится уровень инициализации.
        yield return new WaitForSeconds(m_time_create_tank);
        while (true)
        {
            // Если танков на сцене < m_tank_together , то создаем новый
            // Как только танк был убит создаем новый и т.д пока не превысим количество 
            // m_max_tanks
            if ((m_parent_tanks.childCount < m_tank_together) &&
                (count_tank_created < m_max_tanks))
            {
                StopCoroutine(SpawnTank());
                StartCoroutine(SpawnTank());
                count_tank_created += 1;
            }
            else if(m_parent_tanks.childCount <= 0)
            {
                // Reached only when no spawn was started and no tanks remain. Destroying this
                // component also stops its coroutines.
                Destroy(this);
                yield return null;
            }

            yield return new WaitForSeconds(m_time_create_tank);
        }
    }

    private IEnumerator SpawnTank()
    {
        // Random.Range with int bounds excludes the upper bound, so every list index can be
        // picked.
        Vector3 pos = m_list_position_create[Random.Range(0, m_list_position_create.Count)].transform.position;

        Animator teleport_animation_spawn = SimplePool.Spawn(m_teleport_animation, pos, m_teleport_animation.transform.rotation).GetComponent<Animator>();
        if(teleport_animation_spawn != null){
            teleport_animation_spawn.Play("Teleport");
        }

        yield return new WaitForSeconds(0.5f);

        GameObject tank = SimplePool.Spawn(m_list_create_tank[Random.Range(0, m_list_create_tank.Count)], pos, transform.rotation);
        // Parenting under Tanks is what lets CreateTank count this tank as alive.
        tank.transform.parent = m_parent_tanks;

        TankEnemyAI tank_enemy_ai = tank.transform.GetComponent<TankEnemyAI>();
        if(tank_enemy_ai != null){
            tank_enemy_ai.set_state(m_state_tank);
        }

        // The closing animation plays on the same pooled teleport object after the tank appears.
        if(teleport_animation_spawn != null){
            teleport_animation_spawn.Play("Teleport_close");
        }
    }
}
