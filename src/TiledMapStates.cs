/*
 * Caches a Tiled map's world position and size when the object wakes, for other code to read
 * through the properties.
 */
using UnityEngine;
using Tiled2Unity;

public class TiledMapStates : MonoBehaviour
{
    private TiledMap m_tiled_map;
    private Vector3 m_position_map;
    private float m_heigth_map;
    private float m_width_map;

    private void Awake()
    {
        m_tiled_map = transform.GetComponent<TiledMap>();
        if (m_tiled_map != null)
        {
            int height = m_tiled_map.MapHeightInPixels;
            int width = m_tiled_map.MapWidthInPixels;

            // Pixel size times local scale times ExportScale gives world units, so 640 pixels at
            // scale 1 and ExportScale 0.01 is 6.4. Without a TiledMap component, all values stay
            // zero.
            m_heigth_map = height * m_tiled_map.transform.localScale.y * m_tiled_map.ExportScale;
            m_width_map = width * m_tiled_map.transform.localScale.x * m_tiled_map.ExportScale;

            m_position_map = m_tiled_map.transform.position;

        }

    }

    public Vector3 PositionMap { get { return m_position_map; } }
    public float HeightMap { get { return m_heigth_map; } }
    public float WidthMap { get { return m_width_map; } }
}
