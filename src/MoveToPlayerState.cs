/*
 * Chase behaviour for a tank. Each search waits m_time_find_player, then looks for a
 * PlayerStatsScript within m_radius_find_player. If the player is farther than the stop distance
 * and a ray toward them is not blocked, the tank is sent to a point m_distance_stop short of them.
 * Otherwise, and whenever the mover reports IDLE, the state returns to FIND_PLAYER so Update
 * starts another search.
 */
using UnityEngine;
using System.Collections;

public class MoveToPlayerState : MonoBehaviour
{
    private TankEnemyMoveToPoint m_tank_enemy_move_to_point;

    //радиус поиска юнита
    public float m_radius_find_player = 8.0f;
    //время поиска юнита
    public float m_time_find_player = 1.5f;
    //дистанция остановки
    public float m_distance_stop = 2.0f;

    public enum StateMoveToPlayer
    {
        FIND_PLAYER,
        MOVE_TO_PLAYER,
        WAIT
    };


    /// <summary>
    /// FIND_PLAYER asks Update to start a search, WAIT means a search coroutine is pending, and
    /// MOVE_TO_PLAYER means a move was issued.
    /// </summary>
    private StateMoveToPlayer m_state_move_to_player = StateMoveToPlayer.FIND_PLAYER;


    void Start()
    {
        m_tank_enemy_move_to_point = GetComponent<TankEnemyMoveToPoint>();
        m_tank_enemy_move_to_point.DelegateStateChanged += slot_move_to_point;
        //дистанция допустимой ошибки при попадании в точку назначения
        m_tank_enemy_move_to_point.DistanceStop = 0.2f;
    }

    void OnEnable()
    {
        m_state_move_to_player = StateMoveToPlayer.FIND_PLAYER;
    }

    void OnDisable()
    {
        m_state_move_to_player = StateMoveToPlayer.FIND_PLAYER;
    }

    void Update()
    {
        if (m_state_move_to_player == StateMoveToPlayer.FIND_PLAYER)
        {
            // Switching to WAIT before starting the coroutine keeps Update from launching a new
            // search every frame.
            m_state_move_to_player = StateMoveToPlayer.WAIT;
            StartCoroutine(find_to_player(m_time_find_player));
        }

        if (m_state_move_to_player == StateMoveToPlayer.MOVE_TO_PLAYER)
        {
        }
    }

    /// <summary>
    /// Reaching the target, or any IDLE report, triggers a fresh search.
    /// </summary>
    void slot_move_to_point(TankEnemyMoveToPoint.StateMove s)
    {
        switch (s)
        {
            case TankEnemyMoveToPoint.StateMove.IDLE:
                m_state_move_to_player = StateMoveToPlayer.FIND_PLAYER;
                break;
        }
    }

    //уходим в спячку, через заданное время обновляем координаты игрока
    private IEnumerator find_to_player(float time)
    {
        yield return new WaitForSeconds(time);

        Vector3 pos = transform.position;
        //определяем тригер игрока зоны поиска
        var hitColliders = Physics2D.OverlapCircleAll(new Vector2(pos.x, pos.y), m_radius_find_player);
        // The result is the first collider in range that has a PlayerStatsScript; any others are
        // ignored.
        PlayerStatsScript ps = null;
        foreach (var coll in hitColliders)
        {
            ps = coll.GetComponent<PlayerStatsScript>();
            if (ps != null)
                break;
        }

        if (ps != null)
        {
            float distance = Vector2.Distance(transform.position, ps.transform.position);
            // With m_distance_stop 2, the tank moves only if the player is more than 2.2 away.
            if (distance > m_distance_stop + 0.2f)
            {
                //проверяем есть ли препятствия
                RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, (ps.transform.position - transform.position).normalized, m_radius_find_player);
                Debug.DrawLine(transform.position, (transform.position + (ps.transform.position - transform.position).normalized * m_radius_find_player), Color.green);
                bool success = true;
                foreach (var h in hits)
                {
                    Debug.DrawLine(transform.position, h.transform.position, Color.yellow);

                    // Triggers, the tank's own colliders and Enemy-tagged objects do not count as
                    // obstacles.
                    if (h.collider.isTrigger || h.transform.gameObject == gameObject || h.transform.tag == "Enemy")
                        continue;
                    
                    // Any other hit closer than the player blocks the line of sight.
                    if (h.transform.gameObject != ps.gameObject && distance > h.distance)
                    {
                        success = false;
                        break;
                    }
                }

                if (success)
                {
                    m_state_move_to_player = StateMoveToPlayer.MOVE_TO_PLAYER;
                    // The target lies on the line to the player, (distance − stop) from the tank.
                    // For example, at distance 10 with stop 2, the point is 8 units toward the
                    // player, 2 short of them.
                    pos = transform.position - (transform.position - ps.transform.position).normalized * (distance - m_distance_stop);
                    move_to_player(pos);
                }
                else
                {
                    m_state_move_to_player = StateMoveToPlayer.FIND_PLAYER;
                }

            }
            else
            {
                m_state_move_to_player = StateMoveToPlayer.FIND_PLAYER;
            }
        }
        else
        {
            m_state_move_to_player = StateMoveToPlayer.FIND_PLAYER;
        }
    }

    void move_to_player(Vector3 pos)
    {
        m_tank_enemy_move_to_point.move_to_point(pos);
    }

    
}
