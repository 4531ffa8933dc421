/*
 * Base for guns: subclasses implement Shoot. ShootingRate is copied into buffShootingRate in
 * Awake, and callers such as PlayerCreator overwrite both and Damage afterwards.
 */
using UnityEngine;

public abstract class AbstractGunScript : MonoBehaviour {
    protected int m_damage = 10; // 10
    public float ShootingRate = 0.8f;
    public string SoundShoot = "shot_1";
    protected float m_buff_shooting_rate;

    private void Awake()
    {
        m_buff_shooting_rate = ShootingRate;
    }

    public abstract void Shoot();

    public float buffShootingRate
    {
        get { return m_buff_shooting_rate; }
        set { m_buff_shooting_rate = value; }
    }

    public int Damage
    {
        get
        {
            return m_damage;
        }

        set
        {
            m_damage = value;
        }
    }
}
