/*
 * Picks an enemy tank's behaviour by keeping at most one behaviour component on the object for the
 * current state: switching removes the old state's component and adds the new one. STAND and
 * MOVE_WAYPOINTS_MOVE_TO_PLAYER add no component, so in those states no behaviour component drives
 * the tank.
 */
using UnityEngine;

public class TankEnemyAI : MonoBehaviour
{
    public StateTank m_state_tank = StateTank.MOVE_WAYPOINTS;

    void Awake()
    {
        // Applies the state set in the inspector, adding its component when the object is created.
        set_state(m_state_tank);
    }

    // Use this for initialization
    void Start()
    {

    }

    public void set_state(StateTank state)
    {
        // Removal must read m_state_tank before it is overwritten, or the old state's component
        // would stay on the object next to the new one.
        remove_state(m_state_tank);
        m_state_tank = state;

        switch (m_state_tank)
        {
            case StateTank.STAND:
                break;
            case StateTank.MOVE_WAYPOINTS:
                gameObject.AddComponent<MoveToWayPointsState>();
                break;
            case StateTank.MOVE_WAYPOINTS_MOVE_TO_PLAYER:
                break;
            case StateTank.MOVE_TO_PLAYER:
                gameObject.AddComponent<MoveToPlayerState>();
                break;
            case StateTank.MOVE_RANDOM:
                gameObject.AddComponent<MoveRandomState>();
                break;
        }
    }

    public void remove_state(StateTank state)
    {
        switch (state)
        {
            case StateTank.STAND:
                break;
            case StateTank.MOVE_WAYPOINTS:
                Destroy(gameObject.GetComponent<MoveToWayPointsState>());
                break;
            case StateTank.MOVE_WAYPOINTS_MOVE_TO_PLAYER:
                break;
            case StateTank.MOVE_TO_PLAYER:
                Destroy(gameObject.GetComponent<MoveToPlayerState>());
                break;
            case StateTank.MOVE_RANDOM:
                Destroy(gameObject.GetComponent<MoveRandomState>());
                break;
        }
    }
    public enum StateTank
    {
        STAND,
        MOVE_WAYPOINTS,
        MOVE_WAYPOINTS_MOVE_TO_PLAYER,
        MOVE_TO_PLAYER,
        MOVE_RANDOM,
    };
    public enum StateMoveWaypoints
    {
        FIND_WAY_POINTS,
        MOVE_TO_POINT,
    };
}
