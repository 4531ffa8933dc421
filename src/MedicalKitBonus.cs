/*
 * Health pickup built on AbstractBonus. Contact adds m_health to the player and sets the
 * animator's is_exit flag. destroy_object plays the sound, broadcasts the amount as text at the
 * pickup's position and returns it to the pool.
 */
using UnityEngine;

public class MedicalKitBonus : AbstractBonus
{
    private Animator m_anim;

    public float m_health = 25f;
    public string SoundMoney = "bonus";
    void Awake()
    {
        m_anim = GetComponent<Animator>();
    }

    protected override void player_collision(PlayerStatsScript pl_script)
    {
        //добавляем здоровье
        pl_script.Health += m_health;

        m_anim.SetBool("is_exit", true);
    }

    void destroy_object()
    {
        Singleton<SoundManager>.Instance.PlaySound(SoundMoney, Random.Range(0.5f, 1f));

        //здоровье
        Messenger<Vector3, string>.Broadcast("TxG", transform.position, m_health.ToString());
        SimplePool.Despawn(gameObject);
    }

}
