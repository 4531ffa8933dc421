/*
 * Drives the player's tank from cross-platform virtual input. Update turns the turret toward a
 * tapped point, a turret stick, or an auto-aim target, sets the move flag and fires the gun.
 * FixedUpdate then turns the hull toward the move stick and pushes the Rigidbody2D forward. A
 * FindEnemy coroutine runs while the component is enabled and polls the AShot1 button. It uses a
 * circle overlap and line-of-sight raycasts to pick or recheck m_enemy_target. Update follows that
 * target whenever the turret stick is not held.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class TankControllerScript : MonoBehaviour
{
	/// <summary>
	/// Seeded from the base values in Awake. Only buffSpeed can be set from outside.
	/// </summary>
	private float m_buff_speed = 0;
	private float m_buff_rotation = 0;

	public float buffSpeed { get { return m_buff_speed; } set { m_buff_speed = value; } }
	public float buffRotation { get { return m_buff_rotation; } }

	public float BaseSpeed = 800f;
	public float BaseRotation = 120f;
	public float RotateTurretSpeed = 2f;

	private Transform m_turret;
	private Rigidbody2D m_rb2d;

	private Transform m_hint_arrow_rot;
	private SpriteRenderer m_hint_arrow;
	private Color m_hint_arrow_color;

	private float m_thrust = 0f;
	private float m_rotation = 0f;

	private AbstractGunScript m_gun_script;

	private bool m_is_moved = false;
    private bool m_is_rotate = false;
	
    /// <summary>
    /// World-space direction the turret turns toward every frame.
    /// </summary>
    private Vector3 m_normal_rotate;

	// Для автоматической чувствительности точки срабатывания
	public float m_time_find_enemy = 0.2f;
	private float m_radius_find_enemy = 8F;

	/// <summary>
	/// Set by the search methods. Any manual aim input clears the flag, so Update stops following
	/// the target.
	/// </summary>
	private Transform m_enemy_target = null;
	private bool is_enemy_finded = false;
	
	private float[] m_check_angle = { -25F, -10F, -5F, 0F,  5F, 10F, 25F };

    private void Awake()
    {
		m_buff_speed = BaseSpeed;
		m_buff_rotation = BaseRotation;
	}
	
    // Use this for initialization
    private void Start()
    {
        // Finds turret and hint_arrow_rot anywhere below this object by name; if names repeat, the
        // last match wins. The lookups below also need a gun child under turret and a hint_arrow
        // child under hint_arrow_rot.
        Transform[] components = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform child in components)
        {
            if (child.name == "turret")
            {
                m_turret = child;
            }

			if (child.name == "hint_arrow_rot")
            {
                m_hint_arrow_rot = child;
            }
        }
        m_rb2d = GetComponent<Rigidbody2D>();
        m_gun_script = m_turret.Find("gun").GetComponent<AbstractGunScript>();

		m_hint_arrow = m_hint_arrow_rot.Find("hint_arrow").GetComponent<SpriteRenderer>();
		m_hint_arrow_color = m_hint_arrow.color;

		StartCoroutine(FindEnemy());
    }
	
	private void OnEnable()
    {
	    StartCoroutine(FindEnemy());
    }

    private void OnDisable()
    {
		// Ends the enemy search. Clearing the flags keeps the tank still after re-enabling until a
		// new axis-down event arrives.
		StopAllCoroutines();
		m_is_moved = false;
		m_is_rotate = false;
    }

    private void OnDestroy()
    {
    	StopCoroutine(FindEnemy());
		
		CrossPlatformInputManager.UnRegisterVirtualButton("AShot1");
    }
	
	// Update is called once per frame
	private void Update()
    {
		if(CrossPlatformInputManager.GetButtonDown("Comm")){
			Vector3 touch_position;
			touch_position = new Vector3();
			// Converts the tapped screen point to world space. Only the unit direction from the
			// turret to that point is kept as the aim, with z dropped.
			touch_position = Camera.main.ScreenToWorldPoint(CrossPlatformInputManager.mousePosition);
			
			touch_position -= m_turret.position;
			touch_position.Normalize();
			m_normal_rotate = new Vector3(touch_position.x, touch_position.y, 0f);
			
			is_enemy_finded = false;
		}

		if(CrossPlatformInputManager.GetAxisDown("HTurret")){
            m_is_rotate = true;
			is_enemy_finded = false;
        }

        if(CrossPlatformInputManager.GetAxisUp("HTurret")){
            m_is_rotate = false;
            // On release, the current turret facing becomes the aim, so the automatic branch holds
            // the turret still.
            m_normal_rotate = m_turret.up;
			is_enemy_finded = false;
        }

		// Определяем направление поворота турели
        if(m_is_rotate){
            m_normal_rotate = new Vector3(CrossPlatformInputManager.GetAxis("HTurret"), CrossPlatformInputManager.GetAxis("VTurret"), 0f);
            float magnitude = m_normal_rotate.magnitude;
            // Small deflections rotate at a tenth of RotateTurretSpeed. With RotateTurretSpeed 2,
            // a deflection of 0.5 gives 0.2 degrees per second and a full deflection gives 2.
            if(magnitude<0.6f){
                magnitude = 0.1f;
            }
            // FromToRotation from up to the aim gives the orientation whose up axis points along
            // the aim.
            m_turret.rotation = Quaternion.RotateTowards(m_turret.rotation, Quaternion.FromToRotation(Vector2.up, m_normal_rotate), RotateTurretSpeed*magnitude * Time.deltaTime);
        }else{
			if(is_enemy_finded && m_enemy_target){
				m_normal_rotate = (m_enemy_target.position - transform.position).normalized;
			}
			
			// Without the turret stick, the turret turns at five times RotateTurretSpeed.
			m_turret.rotation = Quaternion.RotateTowards(m_turret.rotation, Quaternion.FromToRotation(Vector2.up, m_normal_rotate), RotateTurretSpeed*5f * Time.deltaTime);
        }


        // Проверяем нажатие движения юнита
		
		if(CrossPlatformInputManager.GetAxisDown("Horizontal")){
			m_is_moved = true;
		}
		if(CrossPlatformInputManager.GetAxisUp("Horizontal")){
			m_is_moved = false;
		}
		
        //Проверяем нажатие кнопки выстрела
        bool shoot = CrossPlatformInputManager.GetButtonDown("Fire1");
        if (shoot)
        {
            m_gun_script.Shoot();
        }
    }

    private void FixedUpdate()
    {
        // Движение юнита
        if (m_is_moved)
        {
			Vector3 direction = new Vector3(CrossPlatformInputManager.GetAxis("Horizontal"), CrossPlatformInputManager.GetAxis("Vertical"));
            //Поворот юнита
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.FromToRotation(Vector2.up, direction), BaseRotation * Time.deltaTime);
            // Keeps only the z angle so the hull stays flat in the 2D plane.
            transform.rotation = Quaternion.Euler(0, 0, transform.eulerAngles.z);

            // Линейное перемещение юнита
            m_thrust = direction.magnitude;
            // The force scales with stick deflection. With BaseSpeed 800 and half deflection, the
            // push is 400 along the hull's up axis each step.
            m_rb2d.AddForce(transform.up * BaseSpeed * m_thrust);
        }
    }
	
	/// <summary>
	/// While AShot1 is held, the coroutine searches when no target is set and otherwise rechecks
	/// the target along the turret's facing. After a successful circle search it waits an extra
	/// m_time_find_enemy + 0.1 seconds.
	/// </summary>
	private IEnumerator FindEnemy()
    {
        while (true)
        {
            if (CrossPlatformInputManager.GetButton("AShot1"))
            {
                if (m_enemy_target == null)
                {
                    // Поиск ближайшей цели с помощью окружающей сферы вокруг юнита
                    if (FindEnemyCircle())
                    {
                        yield return new WaitForSeconds(m_time_find_enemy + 0.1F);
                    }
                }
                else
                {
                    // This keeps the first visible enemy along the turret's line, or clears the
                    // target when none is visible.
                    FindEnemyRayCast(m_turret.up);
                }
            }

            yield return new WaitForSeconds(m_time_find_enemy);
        }
    }

	// Return true, if find target
	private bool FindEnemyCircle()
    {
        // Candidates come from the Enemy layer, but each candidate is accepted only through a ray
        // that reaches an Enemy-tagged object before any obstacle.
        int maskEnemy = 1 << LayerMask.NameToLayer("Enemy");

        Transform enemy_temp_target = null;
        Collider2D[] coll = Physics2D.OverlapCircleAll(transform.position, m_radius_find_enemy, maskEnemy);
        float target_distance = 1000F;
        Debug.Log("coll.Length = " + coll.Length);
        if (coll.Length > 0)
        {
            for (int i = 0; i < coll.Length; i++)
            {
                GameObject enemy_object = coll[i].gameObject;
                Vector3 normal_distance = (enemy_object.transform.position - transform.position).normalized;
                // The ray may stop on another enemy in front of this one; that enemy is the one
                // measured and kept.
                Transform enemy_raycast = FindEnemyRayCastGet(normal_distance);
                if (enemy_raycast != null)
                {
                    float temp_distance = Vector3.Distance(enemy_raycast.transform.position, transform.position);
                    if (temp_distance < target_distance)
                    {
						enemy_temp_target = enemy_raycast;
                        target_distance = temp_distance;
                    }
                }
            }
        }

        // Both branches overwrite the shared target, so a failed search clears an earlier target.
        if (enemy_temp_target)
        {
            m_enemy_target = enemy_temp_target;
            is_enemy_finded = true;
            return true;
        }
        else
        {
            m_enemy_target = null;
            is_enemy_finded = false;
            return false;
        }
    }

	/// <summary>
	/// Casts a 10-unit ray from the hull centre, skipping triggers, Water and the tank itself. It
	/// keeps the nearest Enemy-tagged hit only if that hit is closer than the nearest other hit.
	/// </summary>
	private bool FindEnemyRayCast(Vector3 direction)
    {
        int layer_mask = 1 << LayerMask.NameToLayer("Water");
        layer_mask = ~layer_mask;
        RaycastHit2D[] hit = Physics2D.RaycastAll(transform.position, direction, 10f, layer_mask);
        Debug.DrawLine(transform.position, transform.position + direction * 10f, Color.green);
        // The obstacle start of 100 exceeds the 10-unit ray, so with no obstacle any enemy hit
        // wins, while 1000 never beats it. Example: an enemy at 6 and a wall at 4 gives 6 < 4
        // false, so the target is cleared.
        float distance_wall = 100F;
        float distance_enemy = 1000F;
        int water_layer = LayerMask.NameToLayer("Water");
        Transform enemy_temp_target = null;
        foreach (RaycastHit2D arr_hit in hit)
        {
			Debug.DrawLine(transform.position, arr_hit.transform.position, Color.yellow);
            if (arr_hit.collider.isTrigger)
                continue;
            // Игнорим самого себя
            if (arr_hit.transform.gameObject == gameObject)
                continue;
            // Торчки
            if (arr_hit.transform.gameObject.layer == water_layer)
                continue;
            if (arr_hit.transform.tag == "Enemy")
            {
                if (distance_enemy > arr_hit.distance)
                {
                    distance_enemy = arr_hit.distance;
                    enemy_temp_target = arr_hit.transform;
                }
            }
            else
            {
                if (distance_wall > arr_hit.distance)
                {
                    distance_wall = arr_hit.distance;
                }
            }
        }
		
		if (distance_enemy < distance_wall)
        {
			m_enemy_target = enemy_temp_target;
			is_enemy_finded = true;
			return true;
        }else{
			m_enemy_target = null;
			is_enemy_finded = false;
			return false;
		}
    }

    /// <summary>
    /// Runs the same line-of-sight test but only returns the visible enemy or null, leaving the
    /// stored target unchanged.
    /// </summary>
    private Transform FindEnemyRayCastGet(Vector3 direction)
    {
        int layer_mask = 1 << LayerMask.NameToLayer("Water");
        layer_mask = ~layer_mask;
        RaycastHit2D[] hit = Physics2D.RaycastAll(transform.position, direction, 10f, layer_mask);
        Debug.DrawLine(transform.position, transform.position + direction * 10f, Color.green);
        float distance_wall = 100F;
        float distance_enemy = 1000F;
        int water_layer = LayerMask.NameToLayer("Water");
        Transform enemy_temp_target = null;
        foreach (RaycastHit2D arr_hit in hit)
        {
			Debug.DrawLine(transform.position, arr_hit.transform.position, Color.yellow);
            if (arr_hit.collider.isTrigger)
                continue;
            // Игнорим самого себя
            if (arr_hit.transform.gameObject == gameObject)
                continue;
            // Торчки
            if (arr_hit.transform.gameObject.layer == water_layer)
                continue;
            if (arr_hit.transform.tag == "Enemy")
            {
                if (distance_enemy > arr_hit.distance)
                {
                    distance_enemy = arr_hit.distance;
                    enemy_temp_target = arr_hit.transform;
                }
            }
            else
            {
                if (distance_wall > arr_hit.distance)
                {
                    distance_wall = arr_hit.distance;
                }
            }
        }
		
		if(distance_enemy < distance_wall)
        {
        	return enemy_temp_target;
        }else{
        	return null;
        }
    }
}
