/*
 * Boss-arena trigger. Awake hides the child named Gate; the first trigger entry shows the gate and
 * broadcasts BossActivate. While enabled, the object listens for BossDestroy and destroys itself
 * when it arrives.
 */
using UnityEngine;

public class BossActivator : MonoBehaviour
{
    private bool m_is_activate;
    private Transform m_gate;

    void Awake()
    {
        m_gate = transform.Find("Gate");
        if (m_gate != null)
        {
            m_gate.gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        Messenger.AddListener("BossDestroy", BossDestroy);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("BossDestroy", BossDestroy);
    }

    private void BossDestroy()
    {
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Any collider can trip this, not only the player; the flag limits it to once per
        // instance.
        if (m_is_activate == false)
        {
            m_is_activate = true;

            if (m_gate != null)
            {
                m_gate.gameObject.SetActive(true);
            }
            
            Messenger.Broadcast("BossActivate");
        }
    }


}
