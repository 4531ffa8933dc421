/*
 * One node of a patrol route. Its mode tells MoveToWayPointsState whether to continue, pause for
 * m_wait_second, choose a direction at random or stop. An optional bridge links it to a node on
 * another route. The list it belongs to and its index are filled in by WayPoints at Start, and the
 * editor gizmos colour nodes by mode.
 */
using UnityEngine;

public class WayPoint : MonoBehaviour {

    [SerializeField]
    public WayPoint m_way_point_bridge;


    /// <summary>
    /// состояние действия, что делать с точкой
    /// </summary>
    public StateWayPoint m_state_way_point = StateWayPoint.MOVE_NEXT;

    /// <summary>
    /// This stays null until a WayPoints list registers the node; the patrol treats null as the end
    /// of the road.
    /// </summary>
    [HideInInspector]
    public WayPoints m_waypoints;

    /// <summary>
    /// The index is -1 until registered; neighbours are looked up at m_index ± 1.
    /// </summary>
    [HideInInspector]
    public int m_index = -1;

    public float m_wait_second = 1.0f;


    public enum StateWayPoint
    {
        MOVE_NEXT,
        WAIT_AND_MOVE_NEXT,
        RANDOM_MOVE_NEXT,
        END_ROAD
    };

    void Start()
    {
        // Negative pauses are clamped to zero before they are used as a wait time.
        if (m_wait_second < 0f)
        {
            m_wait_second = 0.0f;
        }
    }

    /// <summary>
    /// Colours: green line to the bridge, yellow sphere for a pause, green for a random direction,
    /// red for the end of the road. MOVE_NEXT draws no sphere.
    /// </summary>
    void OnDrawGizmos()
    {
        if (m_way_point_bridge != null)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(transform.position, m_way_point_bridge.transform.position);
        }

        if (m_state_way_point == StateWayPoint.WAIT_AND_MOVE_NEXT)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(transform.position, 0.3f);
        }

        if (m_state_way_point == StateWayPoint.RANDOM_MOVE_NEXT)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(transform.position, 0.3f);
        }

        if (m_state_way_point == StateWayPoint.END_ROAD)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(transform.position, 0.3f);
        }
    }

}
