/*
 * Drives a 2D tank to a target point with physics: move_to_point stores the target and sets the
 * state, then FixedUpdate turns the tank, pushes it along its up axis and stops it near the
 * target. A coroutine casts a ray ahead once a second and, on a solid hit, sends the tank to a
 * side point before it resumes the stored target. Every state change is reported through
 * DelegateStateChanged, and speed and turn rate come from EnemyStatsScript.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TankEnemyMoveToPoint : MonoBehaviour
{
    /// <summary>
    /// When set, move_to_point skips the standing turn and goes straight to MOTION, which steers
    /// while driving.
    /// </summary>
    public bool m_is_bmp = false;

    protected Rigidbody2D m_rb2d;
    protected CircleCollider2D m_cc2d;
    protected EnemyStatsScript m_enemy_stats;

    private Vector3 m_move_position; // куда ехать из состояния re or motion
    private StateMove m_state_move;

    private float m_distance_stop = 0.3f; // расстояния при котором заканчиваем ехать
    private bool is_obstacle_avoidance; // обнормужыен препятсвтиия

    private float m_distance_obstacle_avoidance = 0.1f; // расстояние с каким проверяем нет ли препятсвия
    private float m_second_obstacle_avoidance = 1f;    // на послко часто проверять препятствие
    private Vector3 m_move_obstacle_avoidance; // куда крутуимчя если препятствие 

    private bool is_coroutine_running;

    public delegate void CurentStateDelegate(StateMove s);
    public event CurentStateDelegate DelegateStateChanged;

    public enum StateMove
    {
        IDLE,
        ROTATION,
        MOTION,
        OBSTACLE_AVOIDANCE,
    };

    // this component work only this type collide and not work with trigger collider

    void Awake()
    {
        m_rb2d = GetComponent<Rigidbody2D>();
        // Takes the first non-trigger circle collider; its radius sets how far ahead the obstacle
        // ray reaches.
        CircleCollider2D[] l_cc2d = GetComponents<CircleCollider2D>();

        foreach (CircleCollider2D l_cc2d_component in l_cc2d)
        {
            if (!l_cc2d_component.isTrigger)
            {
                m_cc2d = l_cc2d_component;
                break;
            }
        }

        m_enemy_stats = GetComponent<EnemyStatsScript>();
    }

    void Start()
    {

    }

    void OnDisable()
    {
        // Reports IDLE to listeners and clears the coroutine flag, so the next move_to_point can
        // start the check again.
        m_state_move = StateMove.IDLE;
        is_coroutine_running = false;
        if (DelegateStateChanged != null) DelegateStateChanged(m_state_move);
    }

    public void FixedUpdate()
    {
        if (m_state_move == StateMove.ROTATION)
        {
            float l_angle = Vector2.Angle(transform.up, m_move_position - transform.position);

            // Within 0.1 degrees the tank counts as facing the target and starts driving on the
            // next physics step.
            if (Mathf.Abs(l_angle) <= 0.1f)
            {
                m_state_move = StateMove.MOTION;
                if(DelegateStateChanged != null) DelegateStateChanged.Invoke(m_state_move);

                return;
            }

            rotate_tank(m_move_position);
            // A target already inside the stop radius ends the turn early; MOTION then sets IDLE
            // on the next step.
            if (Vector2.Distance(transform.position, m_move_position) <= m_distance_stop)
            {
                m_state_move = StateMove.MOTION;
                if (DelegateStateChanged != null) DelegateStateChanged.Invoke(m_state_move);
                return;
            }
        }

        if (m_state_move == StateMove.MOTION)
        {
            float l_angle = Vector2.Angle(transform.up, m_move_position - transform.position);

            if (Mathf.Abs(l_angle) > 2f)
                rotate_tank(m_move_position);

            // Force is added on every physics step while driving, so the speed reached depends on
            // the Rigidbody2D settings as well as m_BaseSpeed.
            m_rb2d.AddForce(transform.up * m_enemy_stats.m_BaseSpeed);
            
            if(Vector2.Distance(transform.position, m_move_position) <= m_distance_stop)
            {
                m_state_move = StateMove.IDLE;
                if (DelegateStateChanged != null) DelegateStateChanged.Invoke(m_state_move);
            }
        }

        if (m_state_move == StateMove.OBSTACLE_AVOIDANCE)
        {
            float l_angle = Vector2.Angle(transform.up, m_move_obstacle_avoidance - transform.position);
            if (Mathf.Abs(l_angle) > 2f)
                rotate_tank(m_move_obstacle_avoidance, 2f);

            m_rb2d.AddForce(transform.up * m_enemy_stats.m_BaseSpeed);

            // On reaching the side point, move_to_point resumes the stored target and returns to
            // ROTATION or MOTION.
            if (Vector2.Distance(transform.position, m_move_obstacle_avoidance) <= m_distance_stop)
            {
                move_to_point(m_move_position);
            }
        }
    }


    public void OnCollisionStay2D(Collision2D collider)
    {
    }

    public void move_to_point(Vector3 pos)
    {
        // The check coroutine starts only while none is running and obstacle avoidance is on.
        if (!is_coroutine_running)
            if (is_obstacle_avoidance)
                StartCoroutine("check_obstacle_avoidance");


        m_move_position = pos;
        if (m_is_bmp)
            m_state_move = StateMove.MOTION;
        else
            m_state_move = StateMove.ROTATION;

        if (DelegateStateChanged != null) DelegateStateChanged.Invoke(m_state_move);
    }

    /**
     * @param float add_speed - add horizontal speed
     */
    public void rotate_tank(Vector3 pos, float add_speed = 1f)
    {
        // translate by new euler anlge to quaternion rotation - alpha
        float l_angle = Vector2.Angle(Vector2.up, pos - transform.position);
        // Vector2.Angle is unsigned, so the sign comes from the x positions. For example, a target
        // directly to the right gives 90, which becomes -90 and turns the tank's up axis towards
        // +x. Each call turns by at most m_BaseRotation times add_speed degrees.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(0, 0, (transform.position.x < pos.x) ? -l_angle : l_angle),
            m_enemy_stats.m_BaseRotation * add_speed);
    }

    IEnumerator check_obstacle_avoidance()
    {
        is_coroutine_running = true;
        while(true)
        {
            // at the moment in front of the player
            RaycastHit2D[] hits = Physics2D.RaycastAll( transform.position, transform.up, m_distance_obstacle_avoidance + m_cc2d.radius);
            Debug.DrawLine(    transform.position + transform.up * m_cc2d.radius, transform.position + transform.up * (m_cc2d.radius + m_distance_obstacle_avoidance), Color.red);

            bool is_collide = false;

            for ( int i = 0; i < hits.Length; i ++ )
            {
                RaycastHit2D current_hit = hits[i];
                 
                // The ray starts at the tank's centre, so the tank's own collider and all triggers
                // are skipped; only the first other solid hit counts.
                if ( !current_hit.collider.isTrigger && current_hit.transform != transform ) 
                {
                    is_collide = true;
                    break;
                }
            }

            // The side point lies along transform.right, one unit beyond the radius plus the check
            // distance, so the tank always moves aside to its own right.
            if(is_collide)
            {
                
                // точку проверять
                Vector3 l_pos_rotation = transform.position + transform.right * (m_cc2d.radius + m_distance_obstacle_avoidance + 1f);
                Debug.DrawLine(transform.position, l_pos_rotation, Color.yellow);

                m_state_move = StateMove.OBSTACLE_AVOIDANCE;
                m_move_obstacle_avoidance = l_pos_rotation;
                if (DelegateStateChanged != null) DelegateStateChanged.Invoke(m_state_move);
            }
            else
            {
                // With the way clear, the stored target is issued again, which resets the state to
                // ROTATION or MOTION on every check.
                move_to_point(m_move_position);

            }
            
            yield return new WaitForSeconds(m_second_obstacle_avoidance);
        }
    }


    /// <summary>
    /// Changes the arrival radius used both for targets and for side points.
    /// </summary>
    public float DistanceStop
    {
        get { return m_distance_stop; }
        set { m_distance_stop = value; }
    }
}
