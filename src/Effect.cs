/*
 * Buff pickup. On the first trigger contact by a Player-tagged object, it hands m_effect to that
 * object's EffectSystem, plays SoundMoney, spawns the shine effect and returns itself to the pool.
 */
using UnityEngine;

public class Effect : MonoBehaviour
{
    public EffectSystem.buff_effect m_effect;
    protected bool m_is_activate;
    
    public GameObject m_shine;
    public string SoundMoney = "bonus";
    
    void OnEnable()
    {
        m_is_activate = false;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (m_is_activate == true) return;

        if (coll.gameObject.tag == "Player")
        {
            EffectSystem effect_system = coll.gameObject.GetComponent<EffectSystem>();
            if (effect_system != null)
            {
                effect_system.BuffEffect(m_effect);
                Singleton<SoundManager>.Instance.PlaySound(SoundMoney, Random.Range(0.5f, 1f));
                destroy_object();
            }
            // The flag is set even if no EffectSystem was found, so the pickup stays in place but
            // inert until it is re-enabled.
            m_is_activate = true;
        }
    }

    void destroy_object()
    {
        SimplePool.Spawn(m_shine, transform.position, transform.rotation);
        SimplePool.Despawn(gameObject);
    }
}
