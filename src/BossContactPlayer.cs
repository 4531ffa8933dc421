/*
 * Boss contact damage. Any collision with an object that has a DamageScript deals a random amount
 * between the minimum and Damage set in Awake, then applies an explosion force around the boss.
 */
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
        DamageScript damage_script = coll.gameObject.GetComponent<DamageScript>();
        if (damage_script)
        {
            float min_damage = m_min_damage;
            float max_damage = Damage;

            // When the target is ENEMY, both bounds are scaled by the shared EffectSystem
            // multiplier. For example, with ADD_DAMAGE 2 the 100–200 range becomes 200–400.
            if (m_damage_object == Constants.TypeObjectDamage.ENEMY)
            {
                min_damage *= EffectSystem.ADD_DAMAGE;
                max_damage *= EffectSystem.ADD_DAMAGE;
            }

            damage_script.Damage(Random.Range(min_damage, max_damage), m_damage_object,type_damage);
            CommonFunctions.ExplosionForceALL(ExplosionForce, transform.position, ExplosionRadius);
        }
    }
}
