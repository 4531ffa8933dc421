using System.Collections.Generic;
using UnityEngine;

public class MainTargetLevel : MonoBehaviour
{
    public string TextBrifing;
    public List<GameObject> m_list_targets = new List<GameObject>();

    private bool m_is_done;

    void Update()
    {
        if (m_is_done)
            return;
        foreach (GameObject target in m_list_targets)
        {
            if (target != null && target.activeSelf)
                return;
        }
        m_is_done = true;
        Messenger.Broadcast("NextLevel");
    }
}
