/*
 * Adds m_arrmor armor when the player touches it and starts the exit clip; destroy_object then
 * plays a sound, broadcasts the amount and hands the object back to SimplePool.
 */
using UnityEngine;

public class ShieldKit : AbstractBonus
{
    private Animator m_animator;
    public string m_play_anim_exit_text;
    public float m_arrmor = 25;
    public string SoundMoney = "bonus";

    void Awake()
    {
        m_animator = GetComponent<Animator>();
    }

    protected override void player_collision(PlayerStatsScript pl_script)
    {
        pl_script.Armor += m_arrmor;

        m_animator.Play(m_play_anim_exit_text);
    }

    void destroy_object()
    {
        Singleton<SoundManager>.Instance.PlaySound(SoundMoney, Random.Range(0.5f, 1f));
        Messenger<Vector3, string>.Broadcast("TxN", transform.position, m_arrmor.ToString());

        // Despawn rather than Destroy, so the pool can reuse this object.
        SimplePool.Despawn(gameObject);
    }
}
