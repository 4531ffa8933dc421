/*
 * Idle wander behaviour for a tank. Two seconds after enabling, every 0.3 s it picks a random
 * nearby point. If a body-sized circle cast toward that point is clear of Default and Water
 * colliders, it hands the point to TankEnemyMoveToPoint and stops picking until the mover reports
 * IDLE.
 */
using UnityEngine;
using System.Collections;

public class MoveRandomState : MonoBehaviour
{
    private TankEnemyMoveToPoint m_tank_enemy_move_to_point;
    protected CircleCollider2D m_cc2d;
    private bool m_is_moved;
    private Vector3 random_pos;

    /// <summary>
    /// Start looks up the first non-trigger CircleCollider2D; its radius sizes the obstacle cast.
    /// If no such collider exists, m_cc2d stays null.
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
        // The initial two-second delay holds back the first move after enabling.
        yield return new WaitForSeconds(2f);
        while (true)
        {
            if (m_is_moved != true)
            {
                move_to_random_point();
            }
            yield return new WaitForSeconds(0.3f);
        }
    }

    void move_to_random_point()
    {

        Vector3 rand = transform.position;
        int layer_mask = 0;
        layer_mask |= 1 << LayerMask.NameToLayer("Default");
        layer_mask |= 1 << LayerMask.NameToLayer("Water");

        // Integer Random.Range gives offsets from -5 to 4 on each axis, so the target lies within
        // a 10×10 square around the tank.
        rand = new Vector3(transform.position.x + Random.Range(-5, 5), transform.position.y + Random.Range(-5, 5));
        
        random_pos = rand;

        RaycastHit2D hit = Physics2D.CircleCast(transform.position, m_cc2d.radius, ((rand - transform.position).normalized), (rand - transform.position).magnitude, layer_mask);
        if (hit.collider != null)
        {
            // A blocked path is simply skipped; the coroutine tries a new point on its next tick.
            return;
        }

        // This flag suppresses new targets until slot_move_to_point receives IDLE.
        m_is_moved = true;
        m_tank_enemy_move_to_point.move_to_point(rand);
    }

    void slot_move_to_point(TankEnemyMoveToPoint.StateMove s)
    {
        switch (s)
        {
            case TankEnemyMoveToPoint.StateMove.IDLE:
                m_is_moved = false;
                break;
        }
    }

}
