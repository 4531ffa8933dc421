/*
 * Patrol behaviour for a tank. A coroutine polls every 0.3 s. In FIND_WAY_POINTS it heads for the
 * nearest WayPoint in range, or to a clear random spot if none is found. In NEXT_WAYPOINT it acts
 * on the current point's mode: continue, pause, pick a direction at random, or stop. Each move
 * issued to TankEnemyMoveToPoint parks the state in WAIT, and the mover's IDLE report copies
 * m_next_state_move_way_points back in, which drives the loop forward.
 */
using UnityEngine;
using System.Collections;

public class MoveToWayPointsState : MonoBehaviour
{
    /// <summary>
    /// This is the state the polling loop acts on; WAIT makes the loop do nothing.
    /// </summary>
    public StateMoveWaypoints m_state_move_way_points = StateMoveWaypoints.FIND_WAY_POINTS;
    /// <summary>
    /// This state is restored when the mover reports IDLE.
    /// </summary>
    public StateMoveWaypoints m_next_state_move_way_points = StateMoveWaypoints.FIND_WAY_POINTS;

    public float m_radius_find_waypoint = 5.0f;

    private TankEnemyMoveToPoint m_tank_enemy_move_to_point;

    /// <summary>
    /// Starts as MOVE_FORWARD, the enum's first value, and flips whenever an end of the list is
    /// reached.
    /// </summary>
    private StateDirection m_state_directions;
    private WayPoint m_curr_waypoint;

    private Vector3 random_pos;

    protected CircleCollider2D m_cc2d;

    public enum StateMoveWaypoints
    {
        FIND_WAY_POINTS,
        NEXT_WAYPOINT,
        WAIT
    };

    public enum StateDirection
    {
        MOVE_FORWARD,
        MOVE_BACK
    };

    /// <summary>
    /// The first non-trigger circle collider sizes the obstacle cast in move_to_random_point.
    /// </summary>
    void Start()
    {
        m_tank_enemy_move_to_point = GetComponent<TankEnemyMoveToPoint>();
        m_tank_enemy_move_to_point.DelegateStateChanged += slot_move_to_point;
        var colliders = GetComponents<CircleCollider2D>();
        foreach (var box in colliders)
        {
            if (box.isTrigger != true)
            {
                m_cc2d = box;
                break;
            }
        }
    }

    void Update()
    {
        Debug.DrawLine(transform.position, random_pos, Color.green);
    }

    void OnEnable()
    {
        StartCoroutine("UpdateState");
    }

    private IEnumerator UpdateState()
    {
        // The initial two-second delay holds back the first decision after enabling.
        yield return new WaitForSeconds(2f);
        while (true)
        {
            switch (m_state_move_way_points)
            {
                case StateMoveWaypoints.FIND_WAY_POINTS:
                    find_waypoints();
                    break;
                case StateMoveWaypoints.NEXT_WAYPOINT:
                    next_waypoints();
                    break;
            }
            yield return new WaitForSeconds(0.3f);
        }
    }

    void find_waypoints()
    {
        m_curr_waypoint = null;
        Vector3 pos = transform.position;
        //определяем тригеры вокруг
        var hitColliders = Physics2D.OverlapCircleAll(new Vector2(pos.x, pos.y), m_radius_find_waypoint);
        //определяем точку путей
        foreach (var hitCollider in hitColliders)
        {
            WayPoint w = hitCollider.GetComponent<WayPoint>();
            if (w != null)
            {
                if (m_curr_waypoint == null)
                {
                    m_curr_waypoint = w;
                }
                else
                {
                    // Keeps the closest candidate, so the tank joins the route at its nearest
                    // point.
                    if (Vector3.Distance(transform.position, m_curr_waypoint.transform.position) > Vector3.Distance(transform.position, w.transform.position))
                    {
                        m_curr_waypoint = w;
                    }
                }
            }
        }

        //есть точка пути - идем к ней
        if (m_curr_waypoint != null)
        {
            move_to_waypoint();
        }
        else//нет точки - идем куда угодно по воле судьбы
        {
            move_to_random_point();
        }
    }

    /// <summary>
    /// Wanders to a random point within -5..4 on each axis when no waypoint is near.
    /// </summary>
    void move_to_random_point()
    {
        Vector3 rand = transform.position;
        int layer_mask = 0;
        layer_mask |= 1 << LayerMask.NameToLayer("Default");
        layer_mask |= 1 << LayerMask.NameToLayer("Water");

        rand = new Vector3(transform.position.x + Random.Range(-5, 5), transform.position.y + Random.Range(-5, 5));
        
        random_pos = rand;

        // The circle cast uses the body radius against Default and Water; if it is blocked,
        // nothing changes and the next tick tries again.
        RaycastHit2D hit = Physics2D.CircleCast(transform.position, m_cc2d.radius, ((rand - transform.position).normalized), (rand - transform.position).magnitude, layer_mask);
        if (hit.collider != null)
        {
            return;
        }
        m_tank_enemy_move_to_point.move_to_point(rand);
        // Here the current state is FIND_WAY_POINTS, so on arrival the tank searches for waypoints
        // again.
        m_next_state_move_way_points = m_state_move_way_points;
        m_state_move_way_points = StateMoveWaypoints.WAIT;
    }

    void next_waypoints()
    {
        if (m_curr_waypoint == null)
        {
            m_state_move_way_points = StateMoveWaypoints.FIND_WAY_POINTS;
            return;
        }
        // A null list means the point was never registered by a WayPoints Start, so the tank stops
        // here.
        if (m_curr_waypoint.m_waypoints == null)
        {
            end_road();
            return;
        }

        if (m_curr_waypoint.m_state_way_point == WayPoint.StateWayPoint.END_ROAD)
        {
            end_road();
            return;
        }

        if (m_curr_waypoint.m_state_way_point == WayPoint.StateWayPoint.MOVE_NEXT)
        {
            //раномно переходим на другой путь
            if (random_move_waypoint_bridge() == true) return;

            move_next();
            return;
        }

        //ждем и обновляем состояние
        if (m_curr_waypoint.m_state_way_point == WayPoint.StateWayPoint.WAIT_AND_MOVE_NEXT)
        {
            // WAIT keeps the polling loop idle while the coroutine sleeps for the point's
            // m_wait_second.
            m_state_move_way_points = StateMoveWaypoints.WAIT;
            StartCoroutine(wait_and_move_next(m_curr_waypoint.m_wait_second));
            return;
        }

        //рандомно выбираем на какую сторону идти 50-50
        if (m_curr_waypoint.m_state_way_point == WayPoint.StateWayPoint.RANDOM_MOVE_NEXT)
        {
            //раномно переходим на другой путь
            if (random_move_waypoint_bridge() == true) return;

            // Range(0, 100) yields 0–99, so values below 50 give an even split between back and
            // forward.
            if (Random.Range(0, 100) < 50)
            {
                m_state_directions = StateDirection.MOVE_BACK;
            }
            else
            {
                m_state_directions = StateDirection.MOVE_FORWARD;
            }

            move_next();
            return;
        }
    }

    /// <summary>
    /// IDLE from the mover means the last move finished, so the queued state becomes current.
    /// </summary>
    void slot_move_to_point(TankEnemyMoveToPoint.StateMove s)
    {
        switch (s)
        {
            case TankEnemyMoveToPoint.StateMove.IDLE:
                m_state_move_way_points = m_next_state_move_way_points;
                break;
        }
    }

    /// <summary>
    /// Both states are set to WAIT, so later IDLE reports keep the tank parked.
    /// </summary>
    void end_road()
    {
        m_state_move_way_points = StateMoveWaypoints.WAIT;
        m_next_state_move_way_points = StateMoveWaypoints.WAIT;
    }

    /// <summary>
    /// When a bridge exists, there is a 50% chance to switch to it and move there. It returns true
    /// only when that move was issued.
    /// </summary>
    bool random_move_waypoint_bridge()
    {
        if (m_curr_waypoint.m_way_point_bridge != null)
        {
            if (Random.Range(0, 100) < 50)
            {
                return false;
            }
            m_curr_waypoint = m_curr_waypoint.m_way_point_bridge;
            move_to_waypoint();
            return true;
        }
        return false;
    }

    /// <summary>
    /// The mover gets the position, and NEXT_WAYPOINT is queued for when it reports IDLE.
    /// </summary>
    void move_to_waypoint()
    {
        m_tank_enemy_move_to_point.move_to_point(m_curr_waypoint.transform.position);
        m_next_state_move_way_points = StateMoveWaypoints.NEXT_WAYPOINT;
        m_state_move_way_points = StateMoveWaypoints.WAIT;
    }

    void move_next()
    {
        //направление идем вперед
        if (m_state_directions == StateDirection.MOVE_FORWARD)
        {
            // get_waypoit returns null past either end. In a list of 4 at index 3, index 4 is
            // null, so the direction flips and index 2 is checked.
            WayPoint w = m_curr_waypoint.m_waypoints.get_waypoit(m_curr_waypoint.m_index + 1);
            if (w == null)
            {
                //сменили направление на назад
                m_state_directions = StateDirection.MOVE_BACK;
                // If this reverse neighbour exists, it is not taken here. Control falls through to
                // the MOVE_BACK block below, which looks it up again and moves there.
                w = m_curr_waypoint.m_waypoints.get_waypoit(m_curr_waypoint.m_index - 1);
                if (w == null)
                {
                    // Neither neighbour exists, as with a single-point list, so the bridge is the
                    // only way on.
                    if (m_curr_waypoint.m_way_point_bridge)
                    {
                        m_curr_waypoint = m_curr_waypoint.m_way_point_bridge;
                        move_to_waypoint();
                        return;
                    }
                    //конец путей
                    end_road();
                }
            }
            else
            {
                m_curr_waypoint = w;
                move_to_waypoint();
                return;
            }
        }

        //назад
        if (m_state_directions == StateDirection.MOVE_BACK)
        {
            WayPoint w = m_curr_waypoint.m_waypoints.get_waypoit(m_curr_waypoint.m_index - 1);
            if (w == null)
            {
                //сменили на вперед
                m_state_directions = StateDirection.MOVE_FORWARD;
                // When the forward neighbour exists, no move is issued in this call. Only the
                // direction flip takes effect, for a later call.
                w = m_curr_waypoint.m_waypoints.get_waypoit(m_curr_waypoint.m_index + 1);
                if (w == null)
                {
                    if (m_curr_waypoint.m_way_point_bridge)
                    {
                        m_curr_waypoint = m_curr_waypoint.m_way_point_bridge;
                        move_to_waypoint();
                        return;
                    }
                    //конец путей
                    end_road();
                }
            }
            else
            {
                m_curr_waypoint = w;
                move_to_waypoint();
                return;
            }
        }
    }

    private IEnumerator wait_and_move_next(float time)
    {
        yield return new WaitForSeconds(time);
        // After the pause, a bridge may be taken; otherwise the tank continues in its current
        // direction.
        if (random_move_waypoint_bridge() != true)
        {
            move_next();
        }
    }







}
