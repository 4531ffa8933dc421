/*
 * Turns this object's 2D trigger enter and exit callbacks into ENTER and EXIT events for
 * subscribers. It raises them for every collider, with no filtering.
 */
using UnityEngine;

public class TestCameraBounds : MonoBehaviour 
{
    public delegate void CurentStateDelegate(State s);
    public event CurentStateDelegate DelegateStateChanged;

    public enum State { ENTER, EXIT };
    
    void OnTriggerEnter2D(Collider2D otherCollider)
    {
        if (DelegateStateChanged != null)
            DelegateStateChanged(State.ENTER);
    }

    void OnTriggerExit2D(Collider2D otherCollider)
    {
        if (DelegateStateChanged != null)
            DelegateStateChanged(State.EXIT);
    }
}
