/*
 * Relays the renderer visibility callbacks as ENTER and EXIT events, but only while this component
 * is enabled.
 */
using UnityEngine;

public class TestCameraVisible : MonoBehaviour 
{
    public delegate void CurentStateDelegate(StateVisible s);
    public event CurentStateDelegate DelegateStateVisibleChanged;

    public enum StateVisible { ENTER, EXIT };

    /// <summary>
    /// Set in OnEnable and cleared in OnDisable and OnDestroy. Both events check it, so nothing is
    /// raised after disable until the component is enabled again.
    /// </summary>
    private bool m_is_enable;

    void OnEnable()
    {
        m_is_enable = true;
    }

    void OnDisable()
    {
        m_is_enable = false;
    }

    void OnDestroy()
    {
        m_is_enable = false;
    }

    void OnBecameVisible() 
    {
        if (DelegateStateVisibleChanged != null && m_is_enable)
            DelegateStateVisibleChanged(StateVisible.ENTER);
    }

    void OnBecameInvisible()
    {
        if (DelegateStateVisibleChanged != null && m_is_enable)
            DelegateStateVisibleChanged(StateVisible.EXIT);
    }

}
