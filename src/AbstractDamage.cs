/*
 * Base for damage dealers: setting Damage also sets the minimum to 70 percent, truncated, so 10
 * gives 7.
 */
using UnityEngine;

public abstract class AbstractDamage : MonoBehaviour
{
    protected int m_damage = 10;
    protected int m_min_damage = 5;

    public int Damage
    {
        get
        {
            return m_damage;
        }

        set
        {
            m_damage = value;
            m_min_damage = (int)(m_damage * 0.7f);
        }
    }
}
