// Stand-in for the analytics service: logs each event and records it.
using System.Collections.Generic;
using UnityEngine;

public class unity_analytics : Singleton<unity_analytics>
{
    public enum EventName { LEVEL_1, LEVEL_3, LEVEL_5, LEVEL_10, LEVEL_13, Death }

    public List<EventName> events = new List<EventName>();

    public void CustomEvent(EventName name)
    {
        Debug.Log("unity_analytics: " + name);
        events.Add(name);
    }
}
