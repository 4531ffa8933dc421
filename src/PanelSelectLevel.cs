/*
 * Groups the world pages found among its direct children into one level-select screen, opening one
 * world at a time and relaying paging, back and level-load requests outward. Awake collects the
 * worlds in child order, hides them all and subscribes to each world's events, so a world's
 * position in m_worlds follows its order among the world children.
 */
using System.Collections.Generic;
using UnityEngine;


public class PanelSelectLevel : MonoBehaviour
{
    /// <summary>
    /// Worlds in sibling order; index 0 is the one ShowPanel opens.
    /// </summary>
    private List<PanelWorld> m_worlds = new List<PanelWorld>();

    public delegate void CallbackString(string level);

    public event Callback OnClickBack;
    public event CallbackString OnLoadLevel;

    private void Awake()
    {
        for (int i=0; i<transform.childCount;i++)
        {
            PanelWorld p_World = transform.GetChild(i).GetComponent<PanelWorld>();
            if (p_World!=null)
            {
                m_worlds.Add(p_World);
            }
        }

        foreach (var el in m_worlds)
        {
            el.gameObject.SetActive(false);
        }

        foreach (var el in m_worlds)
        {
            el.OnPrevWorld += new PanelWorld.CallbackInt(PrevWorld);
            el.OnNextworld += new PanelWorld.CallbackInt(NextWorld);
            el.OnHide += new PanelWorld.CallbackInt(ToMenu);

            el.OnLoadLevel += new PanelWorld.CallbackString(LoadLevel);
        }
    }

    

    /// <summary>
    /// curr_world is treated as 1-based: world 3 becomes 2 and opens m_worlds[1], while world 1
    /// becomes 0 and returns because there is no earlier world.
    /// </summary>
    private void PrevWorld(int curr_world)
    {
        curr_world--;
        if (curr_world == 0) return;
        m_worlds[curr_world - 1].gameObject.SetActive(true);
        m_worlds[curr_world - 1].ShowPanel();
    }

    /// <summary>
    /// After converting to 0-based, world 2 of 3 opens m_worlds[2], while the last world returns
    /// without change.
    /// </summary>
    private void NextWorld(int curr_world)
    {
        curr_world--;
        if (curr_world + 1 >= m_worlds.Count) return;
        m_worlds[curr_world + 1].gameObject.SetActive(true);
        m_worlds[curr_world + 1].ShowPanel();
    }

    private void ToMenu(int curr_world)
    {
        if (OnClickBack!=null)
        {
            OnClickBack();
        }
    }

    /// <summary>
    /// Prefixes the world's level string, so "5" is reported as "level_5".
    /// </summary>
    private void LoadLevel(string level)
    {
        if (OnLoadLevel!=null)
        {
            OnLoadLevel("level_"+level);
        }
    }

    public bool isActivePanel()
    {
        bool is_active = false;
        foreach(var el in m_worlds)
        {
            if (el.gameObject.activeSelf)
            {
                is_active = true;
                break;
            }
        }
        return is_active;
    }

    /// <summary>
    /// Requires at least one world child; with none, indexing m_worlds[0] throws.
    /// </summary>
    public void ShowPanel()
    {
        m_worlds[0].gameObject.SetActive(true);
        m_worlds[0].ShowPanel();
    }

    /// <summary>
    /// Hides only the first active world found and raises OnClickBack once; if no world is active,
    /// nothing happens.
    /// </summary>
    public void HidePanel()
    {
        foreach(var el in m_worlds)
        {
            if (el.gameObject.activeSelf)
            {
                el.HidePanel();

                if (OnClickBack != null)
                {
                    OnClickBack();
                }

                break;
            }
        }
    }
}
