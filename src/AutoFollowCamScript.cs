/*
 * Moves the camera rig toward a target tank, offset ahead along the tank's gun, snapping to a
 * pixel grid and clamping the view inside the tiled map. The target arrives through the
 * "SetTrsfToCam" message. Start first rounds the main camera's pixel magnification to a multiple
 * of five, then Init reads the map rectangle, measures the view's half extents and precomputes the
 * clamped centre positions. Map y runs downward: m_map_y is the top edge and m_map_heigth is the
 * bottom edge.
 */
using UnityEngine;

public class AutoFollowCamScript : MonoBehaviour {

    [SerializeField]
    protected Transform m_tiled_map_transform;
    protected Transform m_target;
    protected Rigidbody2D m_target_rb2d;
    protected Transform m_gun_transform;
    protected Camera m_cam;
    protected Transform m_pivot;

    private float m_position_cam_x_map;
    private float m_position_cam_y_map;

    private float m_position_cam_width_map;
    private float m_position_cam_height_map;

    private BoxCollider2D m_camera_bounds;

    [SerializeField]
    private float m_move_speed = 5.0f;

    protected bool m_is_looking_up = true;
    public float m_distance_looking = 2f;

    /// <summary>
    /// These defaults describe a huge map, so clamping has no effect when no TiledMapStates is
    /// found.
    /// </summary>
    float m_map_x = -10000f;
    float m_map_y = 10000f;

    float m_map_width = 10000f;
    float m_map_heigth= -10000f;

    float m_half_width = 10f;
    float m_half_height = 10f;

    float pixelToUnits = 75f;

    void Awake()
    {
        Messenger<Transform>.AddListener("SetTrsfToCam", SetTarget);
        m_camera_bounds = GetComponentInChildren<BoxCollider2D>();
    }

    void OnDestroy() 
    {
        Messenger<Transform>.RemoveListener("SetTrsfToCam", SetTarget);
    }

    protected virtual void Init()
    {
        m_cam = GetComponentInChildren<Camera>();
        m_pivot = m_cam.transform.parent;

        TiledMapStates tiled_map_states = m_tiled_map_transform.GetComponent<TiledMapStates>();
        if (tiled_map_states != null)
        {
            m_map_x = tiled_map_states.PositionMap.x;
            m_map_y = tiled_map_states.PositionMap.y;

            // Width and height become the right and bottom edges. Example: a map at (0, 0) of 40
            // by 30 gives a right edge of 40 and a bottom edge of -30.
            m_map_width  = m_map_x + tiled_map_states.WidthMap;
            m_map_heigth = m_map_y - tiled_map_states.HeightMap;
        }

        Vector2 max = m_cam.ScreenToWorldPoint(new Vector2(m_cam.pixelWidth, 0));
		Vector2 min = m_cam.ScreenToWorldPoint(new Vector2(0, m_cam.pixelHeight));
        m_half_width = (max.x - min.x) / 2;
        // max is the bottom-right pixel and min is the top-left, so the half height comes out
        // negative. Example: a 20 by 15 unit view gives 10 and -7.5, and the y checks in
        // FollowTarget depend on that sign.
        m_half_height = (max.y - min.y) / 2;

        // These are the centre positions at each edge. Example: a top edge of 0 and a half height
        // of -7.5 give a top-most centre of -7.5.
        m_position_cam_x_map = m_map_x + m_half_width;
        m_position_cam_y_map = m_map_y + m_half_height;

        m_position_cam_width_map  = m_map_width  - m_half_width;
        m_position_cam_height_map = m_map_heigth - m_half_height;

        set_camera_bounds();
    }

    void set_camera_bounds()
    {
        if (m_camera_bounds != null)
        {
            Debug.Log("m_half_width = " + m_half_width + " m_half_height " + m_half_height);
            // The trigger is sized to the view plus 5 units on each axis. Negating the negative
            // half height makes the y size positive, so a 20 by 15 view gives 25 by 20.
            m_camera_bounds.size = new Vector2(m_half_width * 2 + 5, -m_half_height * 2 + 5);
        }
    }

    void Start()
    {
        // The result is units per screen pixel, and its inverse is pixels per unit. That inverse
        // is rounded to a multiple of five: 62 has remainder 2 and drops to 60, 63 rises to 65.
        // Example: a screen height of 1080 at 60 pixels per unit gives an orthographic size of
        // 540/60 = 9.
        float cameraMapRatio_normalscreenheight = Camera.main.orthographicSize / ((float)Screen.height / 2);
        float cameraMapRatio_magnify = 1.0f / cameraMapRatio_normalscreenheight;
        int cameraMapRatio_magnify_int = (int)cameraMapRatio_magnify;
        int remain = cameraMapRatio_magnify_int % 5;
        if (remain != 0)
        {
            if(remain < 3)
            {
                cameraMapRatio_magnify_int = cameraMapRatio_magnify_int - remain;
            }
            else
            {
                cameraMapRatio_magnify_int = cameraMapRatio_magnify_int + (5 - remain);
            }
        }
        cameraMapRatio_magnify = 1.0f / cameraMapRatio_magnify_int;
        Camera.main.orthographicSize = (Screen.height / 2f) * cameraMapRatio_magnify;

        // Init runs after the resize, so the view extents it measures match the new size.
        Init();
    }

    void Update()
    {
        if (m_target != null)
        {
            FollowTarget(Time.deltaTime);
        }
    }

    public float RoundToNearestPixel(float unityUnits)
    {
        // Example: 1.234 × 75 = 92.55, which rounds to 93 and gives 1.24.
        float valueInPixels = Mathf.Round(unityUnits * pixelToUnits);
        return valueInPixels / pixelToUnits;
    }

    protected void FollowTarget(float deltaTime)
    {
        // The negated comparison rejects zero, negative and NaN deltas.
        if (!(deltaTime > 0)) return;

        Vector3 target_pos = m_target.position;
        target_pos += m_gun_transform.up * m_distance_looking;

        // The lerp factor is m_move_speed × deltaTime. Example: 5 × 0.02 = 0.1, so the camera
        // moves a tenth of the remaining gap. Vector3.Lerp clamps the factor at 1.
        Vector3 newPos = Vector3.Lerp(transform.position, target_pos, m_move_speed * deltaTime);

        newPos.x = RoundToNearestPixel(newPos.x);
        newPos.y = RoundToNearestPixel(newPos.y);

        // Each edge check replaces the axis value with a precomputed limit. These limits are
        // applied after pixel rounding and are not rounded themselves.
        if (newPos.x - m_half_width < m_map_x)
        {
            newPos.x = m_position_cam_x_map;
        }

        if (newPos.y - m_half_height > m_map_y)
        {
            newPos.y = m_position_cam_y_map;
        }

        if (newPos.x + m_half_width > m_map_width)
        {
            newPos.x = m_position_cam_width_map;
        }

        if (newPos.y + m_half_height < m_map_heigth)
        {
            newPos.y = m_position_cam_height_map;
        }

        transform.position = newPos;
    }

    public virtual void SetTarget(Transform newTransform)
    {
        m_target = newTransform;
        m_target_rb2d = m_target.GetComponent<Rigidbody2D>();
        // The target must have a turret child containing a gun child, because FollowTarget reads
        // the gun's up direction every frame.
        m_gun_transform = m_target.Find("turret").Find("gun");
    }

    public Transform Target { get { return m_target; } }
}
