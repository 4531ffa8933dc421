/*
 * Holds an object's per-element resistances and turns incoming damage into a reduced amount that
 * it raises as an event. HealthStats subscribes to that event and does the actual health
 * bookkeeping. Callers such as the explosion helpers pass a raw amount, the target kind flag and a
 * damage element. Resistances are clamped to 0–99 once, in Awake.
 */
using UnityEngine;



public class DamageScript : MonoBehaviour {

    /// <summary>
    /// Subscribers receive the final amount after resistance and the one-point floor, plus the
    /// object and element flags unchanged.
    /// </summary>
    public delegate void onDamage(float d, Constants.TypeObjectDamage tod, Constants.TypeDamage td);
    public event onDamage DelegateOnDamage;

    #region RESIST

    /// <summary>
    /// Capping at 99 means a resisted hit always keeps at least 1% of its amount.
    /// </summary>
    private const int MAX_RESIST = 99;

    public int m_resist_fire;
    public int m_resist_ice;
    public int m_resist_plasma;
    public int m_resist_acid;

    /// <summary>
    /// Copies of the inspector values, taken in Awake and exposed read-only; the damage math below
    /// uses the m_resist fields instead.
    /// </summary>
    private int m_buff_resist_fire;
    private int m_buff_resist_ice;
    private int m_buff_resist_plasma;
    private int m_buff_resist_acid;

    public int buffResistFire { get { return m_buff_resist_fire; } }
    public int buffResistIce { get { return m_buff_resist_ice; } }
    public int buffResistPlasma { get { return m_buff_resist_plasma; } }
    public int buffResistAcid { get { return m_buff_resist_acid; } }

    #endregion

    void Awake()
    {
        // макс устойчивость
        check_max_resist();

        // копии для работы
        m_buff_resist_fire = m_resist_fire;
        m_buff_resist_ice = m_resist_ice;
        m_buff_resist_plasma = m_resist_plasma;
        m_buff_resist_acid = m_resist_acid;
    }

	// Use this for initialization
	void Start () {
	
	}

    public void check_max_resist()
    {
        if (m_resist_fire < 0)
        {
            m_resist_fire = 0;
        }
        if (m_resist_fire > MAX_RESIST)
        {
            m_resist_fire = MAX_RESIST;
        }
        if (m_resist_ice < 0)
        {
            m_resist_ice = 0;
        }
        if (m_resist_ice > MAX_RESIST)
        {
            m_resist_ice = MAX_RESIST;
        }
        if (m_resist_plasma < 0)
        {
            m_resist_plasma = 0;
        }
        if (m_resist_plasma > MAX_RESIST)
        {
            m_resist_plasma = MAX_RESIST;
        }
        if (m_resist_acid < 0)
        {
            m_resist_acid = 0;
        }
        if (m_resist_acid > MAX_RESIST)
        {
            m_resist_acid = MAX_RESIST;
        }
    }

    /// <summary>
    /// Percent reduction: 50 damage with fire resistance 20 gives 50 - 50*20/100 = 40. Because d is
    /// a float, nothing is truncated.
    /// </summary>
    public float get_fire_damage(float d) { return d = d - (d * m_resist_fire / 100); }
    public float get_ice_damage(float d) { return d = d - (d * m_resist_ice / 100); }
    public float get_plasma_damage(float d) { return d = d - (d * m_resist_plasma / 100); }
    public float get_acid_damage(float d) { return d = d - (d * m_resist_acid / 100); }


    public void Damage(float d, Constants.TypeObjectDamage tod, Constants.TypeDamage td = Constants.TypeDamage.PHYSICAL)
    {
        // Cases compare exact values, so ACID, whose flags contain the FIRE and PLASMA bits, takes
        // only the acid path. PHYSICAL, NONE and any other combination pass through unreduced.
        switch (td)
        {
            case Constants.TypeDamage.FIRE:
                d = get_fire_damage(d);
                break;

            case Constants.TypeDamage.ICE:
                d = get_ice_damage(d);
                break;

            case Constants.TypeDamage.PLASMA:
                d = get_plasma_damage(d);
                break;

            case Constants.TypeDamage.ACID:
                d = get_acid_damage(d);
                break;
        }

        // чтобы не было that 0
        if (d < 1) d = 1; 

        // входящий урон, вызываем события на HealthStats 
	    if (DelegateOnDamage != null)
        {
            // With no subscribers, the amount is computed and then dropped.
            DelegateOnDamage(d, tod, td);
        }
    }
}
