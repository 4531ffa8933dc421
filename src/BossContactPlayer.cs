using UnityEngine;

public class BossContactPlayer : AbstractDamage
{
    public Constants.TypeDamage type_damage = Constants.TypeDamage.PLASMA;
    public Constants.TypeObjectDamage m_damage_object = Constants.TypeObjectDamage.PLAYER;
    public float ExplosionForce = 1000;
    public float ExplosionRadius = 5;
    

    void Awake()
    {
        m_min_damage = 100;
        Damage = 200;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        DamageScript pl = coll.gameObject.GetComponent<DamageScript>();
        if (pl)
        {
            float m_d = m_min_damage;
            float m_s = Damage;

            if (m_damage_object == Constants.TypeObjectDamage.ENEMY)
            {
                m_d *= EffectSystem.ADD_DAMAGE;
                m_s *= EffectSystem.ADD_DAMAGE;
            }

            pl.Damage(Random.Range(m_d, m_s), m_damage_object,type_damage);
            CommonFunctions.ExplosionForceALL(ExplosionForce, transform.position, ExplosionRadius);
        }
    }
}
