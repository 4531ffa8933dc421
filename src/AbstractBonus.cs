/*
 * Base for pickups that fire once. The first trigger contact by a Player-tagged object passes its
 * PlayerStatsScript to the subclass's player_collision, and OnEnable re-arms the flag so a pooled
 * instance can be reused.
 */
using UnityEngine;

public abstract class AbstractBonus : MonoBehaviour {

    protected bool m_is_activate;

    void OnEnable()
    {
        m_is_activate = false;
    }

    protected abstract void player_collision(PlayerStatsScript pl_script);

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (m_is_activate == true) return;
        if (coll.gameObject.tag == "Player")
        {
            PlayerStatsScript pl = coll.gameObject.GetComponent<PlayerStatsScript>();
            if (pl != null)
            {
                player_collision(pl);
            }
            // The flag is set even when the stats component is missing, so such a contact still
            // uses up the bonus.
            m_is_activate = true;
        }
    }
}
