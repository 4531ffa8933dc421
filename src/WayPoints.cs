/*
 * Ordered patrol route. Start tells each listed WayPoint its list and position, get_waypoit gives
 * bounds-checked access by index for neighbour lookups, and the editor draws yellow lines joining
 * consecutive points.
 */
using UnityEngine;
using System.Collections.Generic;

public class WayPoints : MonoBehaviour
{

    [SerializeField]
    public List<WayPoint> m_way_points = new List<WayPoint>();


    void Start()
    {
        //индексируем
        for (int i = 0; i < m_way_points.Count; ++i)
        {
            // Null slots are skipped but keep their index, so get_waypoit returns null there and
            // the patrol treats it as an end.
            if (m_way_points[i] != null)
            {
                m_way_points[i].m_waypoints = this;
                m_way_points[i].m_index = i;
            }
        }
    }

    void OnDrawGizmos()
    {
        if (m_way_points.Count < 1)
        {
            return;
        }
        WayPoint way = m_way_points[0];
        //рисуем линии, соединяем путевые точки
        for (int index = 1; index < m_way_points.Count; index++)
        {

            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(way.transform.position, m_way_points[index].transform.position);
            way = m_way_points[index];
        }
    }

    /// <summary>
    /// Returns null outside 0..Count−1. With 4 points, index 4 and index -1 both give null, which
    /// move_next reads as the end of the list.
    /// </summary>
    public WayPoint get_waypoit(int index)
    {
        if (m_way_points.Count <= 0)
        {
            return null;
        }
        if (index >= m_way_points.Count)
        {
            return null;
        }
        if (index < 0)
        {
            return null;
        }
        return m_way_points[index];
    }

}
