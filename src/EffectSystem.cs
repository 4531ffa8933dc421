/*
 * Applies timed buffs and random elemental debuffs to one tank. BuffEffect starts a named
 * coroutine per buff and stops any running copy first, so a repeat pickup restarts its timer; the
 * three resist buffs also cancel one another. SlotOnDamage is subscribed to the DamageScript
 * delegate in OnEnable. It rolls a resistance-scaled chance to start a fire, ice or acid debuff,
 * which ticks damage once per second. The coroutines change speed, gun rate, resistances, health
 * or the shared static multipliers, and announce StartBuff/StopBuff or StartDebuff/StopDebuff
 * through Messenger. Overlapping effects read each other's flags to choose the value to restore.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EffectSystem : MonoBehaviour {
    /// <summary>
    /// Marked Flags, but BuffEffect matches with switch equality, so a value combining several
    /// members hits no case and does nothing.
    /// </summary>
    [FlagsAttribute]
    public enum buff_effect
    {
        NONE      = 0,
        SPEED_2X  = 1,
        DAMAGE_2X = 1 << 1,
        DAMAGE_4X = 1 << 2,
        SHOOTING_RATE = 1 << 3,
        RESSIST_ALL_2X = 22,
        RESSITS_ALL_40 = 50,
        RESSITS_ALL_80 = 100,
        HEALT_5 = 296,
        HEALT_10 = 598,
        DAMAGE_1_5x = 1298,
        DOLLAR_2X = 4132,
    }
    /// <summary>
    /// Static, so every EffectSystem shares them, and OnEnable resets all three to 1. ADD_DAMAGE
    /// takes the integer enum value: 2 under Damage2x and 4 under Damage4x.
    /// </summary>
    public static int ADD_DAMAGE = 1;
    public static float ADD_DAMAGE_2 = 1;
    public static int ADD_DOLLAR_2X = 1;


    // STATIC
    private buff_effect m_curr_resist;
    // END STATIC

    // COMPONENTS
    private TankControllerScript m_tank_controller_script;
    private AbstractGunScript m_gun_script;
    private DamageScript m_ds;
    private PlayerStatsScript m_pl_script;
    private FlamethrowerScript m_burning;
    private FlamethrowerScript m_dissolve;
    private FlamethrowerScript m_freezing;
    // END COMPONENTS

    // TIMES
    public const float TIME_FIRE_DEBUFF = 6;
    /// <summary>
    /// Durations in seconds. The debuff and heal loops count one tick per second against these, so
    /// fire deals six ticks and each heal runs fifteen.
    /// </summary>
    public const float TIME_ICE_DEBUFF = 10;
    public const float TIME_ACID_DEBUFF = 8;
    public const float TIME_SPEED = 60;
    public const float TIME_DAMAGE = 120;
    public const float TIME_SHOOTING_RATE = 180;
    public const float TIME_RESSIST = 120;
    public const float TIME_HEALT = 15;
    public const float TIME_DAMAGE_1_5 = 1800;
    public const float TIME_DOLLAR_2X = 1800;
    // END TIMES

    //PROBABILITY
        // CHANCES
        private float m_probability = 0.3f;
    //END PROBABILITY

    private bool m_is_debuff_fire;
    /// <summary>
    /// Set when an effect starts and cleared when it ends. The debuff flags stop a second copy from
    /// stacking. Speed/ice and shooting-rate/acid read each other's flag, so whichever ends later
    /// restores the right value.
    /// </summary>
    private bool m_is_debuff_ice;
    private bool m_is_debuff_acid;
    private bool m_is_buff_speed;
    private bool m_is_buff_shooting_rate;

    // UNITY FUNCTION

    private void Awake() {
        m_tank_controller_script = GetComponent<TankControllerScript>();
        
        // The children turret/gun and burning, dissolve and freezing, each with ParticleFlames,
        // must exist. Transform.Find returns null for a missing child, and the chained call then
        // throws.
        m_gun_script = transform.Find("turret").Find("gun").GetComponent<AbstractGunScript>();

        m_ds = GetComponent<DamageScript>();

        m_pl_script = GetComponent<PlayerStatsScript>();

        m_burning = transform.Find("burning").Find("ParticleFlames").GetComponent<FlamethrowerScript>();
        m_dissolve = transform.Find("dissolve").Find("ParticleFlames").GetComponent<FlamethrowerScript>();
        m_freezing = transform.Find("freezing").Find("ParticleFlames").GetComponent<FlamethrowerScript>();
    }

    private void OnEnable()
    {
        if (m_ds)
        {
            // Paired with the -= in OnDisable, so each enable subscribes once.
            m_ds.DelegateOnDamage += SlotOnDamage;
        }

        m_burning.SetPlayFire(false);
        m_dissolve.SetPlayFire(false);
        m_freezing.SetPlayFire(false);

        // Cleared here so the next hit can start a debuff even if a coroutine stopped before
        // clearing its own flag.
        m_is_debuff_fire = false;
        m_is_debuff_ice = false;
        m_is_debuff_acid = false;
        m_is_buff_speed = false;
        m_is_buff_shooting_rate = false;

        Messenger.Broadcast("ClearAllEffect");

        // Restores every value the coroutines modify to its buff-free base.
        m_tank_controller_script.BaseSpeed = m_tank_controller_script.buffSpeed;
        m_tank_controller_script.BaseRotation = m_tank_controller_script.buffRotation;
        ADD_DAMAGE = 1;
        ADD_DAMAGE_2 = 1;
        ADD_DOLLAR_2X = 1;
        m_gun_script.ShootingRate = m_gun_script.buffShootingRate;
        m_ds.m_resist_fire = m_ds.buffResistFire;
        m_ds.m_resist_ice = m_ds.buffResistIce;
        m_ds.m_resist_plasma = m_ds.buffResistPlasma;
        m_ds.m_resist_acid = m_ds.buffResistAcid;

        

        // These messages start the long buffs through BuffEffect. OnDisable removes both listeners
        // again.
        Messenger.AddListener("Damage_1_5", EnableDamage_1_5);
        Messenger.AddListener("Dollar2x", EnableDollar2x);
    }

    private void OnDisable()
    {
        if (m_ds)
        {
            m_ds.DelegateOnDamage -= SlotOnDamage;
        }
        Messenger.RemoveListener("Damage_1_5", EnableDamage_1_5);
        Messenger.RemoveListener("Dollar2x", EnableDollar2x);
    }
    //END UNITY FUNCTION

    private void EnableDamage_1_5()
    {
        BuffEffect(buff_effect.DAMAGE_1_5x);
    }

    private void EnableDollar2x()
    {
        BuffEffect(buff_effect.DOLLAR_2X);
    }

    /// <summary>
    /// Buffs are started by string name because StopCoroutine(string) only stops coroutines started
    /// that way. Stopping first means a repeat pickup restarts the full duration instead of running
    /// two copies.
    /// </summary>
    public void BuffEffect(buff_effect b)
    {
        switch (b)
        {
            case buff_effect.NONE :
            {
                break;
            }
            case buff_effect.SPEED_2X :
            {
                StopCoroutine("Speed2xBuff");
                StartCoroutine("Speed2xBuff");
                break;
            }
            case buff_effect.DAMAGE_2X :
            {
                StopCoroutine("Damage2x");
                StartCoroutine("Damage2x");
                break;
            }
            case buff_effect.DAMAGE_4X :
            {
                StopCoroutine("Damage4x");
                StartCoroutine("Damage4x");
                break;
            }
            case buff_effect.SHOOTING_RATE :
            {
                StopCoroutine("ShootingRate");
                StartCoroutine("ShootingRate");
                break;
            }
            case buff_effect.RESSIST_ALL_2X :
            {
                // All three resist coroutines are stopped, so a replaced one never reaches its own
                // reset; the new one overwrites the resistances and sends the missing StopBuff.
                StopCoroutine("ResistAll2x");
                StopCoroutine("ResistAll_40");
                StopCoroutine("ResistAll_80");
                StartCoroutine("ResistAll2x");
                break;
            }
            case buff_effect.RESSITS_ALL_40 :
            {
                StopCoroutine("ResistAll_40");
                StopCoroutine("ResistAll2x");
                StopCoroutine("ResistAll_80");
                StartCoroutine("ResistAll_40");
                break;
            }
            case buff_effect.RESSITS_ALL_80 :
            {
                StopCoroutine("ResistAll_80");
                StopCoroutine("ResistAll2x");
                StopCoroutine("ResistAll_40");
                StartCoroutine("ResistAll_80");
                break;
            }
            case buff_effect.HEALT_5 :
            {
                StopCoroutine("Healt_5");
                StartCoroutine("Healt_5");
                break;
            }
            case buff_effect.HEALT_10 :
            {
                StopCoroutine("Healt_10");
                StartCoroutine("Healt_10");
                break;
            }
            case buff_effect.DAMAGE_1_5x:
            {
                StopCoroutine("Damage_1_5");
                StartCoroutine("Damage_1_5");
                break;
            }
            case buff_effect.DOLLAR_2X:
            {
                StopCoroutine("Dollar_2x");
                StartCoroutine("Dollar_2x");
                break;
            }
        }
    }

    /// <summary>
    /// Only td is used. The flag is set before StartCoroutine, so further hits during a debuff are
    /// ignored.
    /// </summary>
    public void SlotOnDamage(float d, Constants.TypeObjectDamage t, Constants.TypeDamage td) 
    {
        switch (td)
        {
            case Constants.TypeDamage.FIRE :
            {
                if (!m_is_debuff_fire && calculate_probability(m_ds.m_resist_fire))
                {
                    m_is_debuff_fire = true;
                    StartCoroutine(FireDebuff());
                }
                break;
            }
            case Constants.TypeDamage.ICE:
            {
                if (!m_is_debuff_ice && calculate_probability(m_ds.m_resist_ice))
                {
                    m_is_debuff_ice = true;
                    StartCoroutine(IceDebuff());
                }
                break;
            }
            case Constants.TypeDamage.PLASMA:
            {
                // Plasma never starts a debuff, though the resist buffs still change
                // m_resist_plasma.
                break;
            }
            case Constants.TypeDamage.ACID:
            {
                if (!m_is_debuff_acid && calculate_probability(m_ds.m_resist_acid))
                {
                    m_is_debuff_acid = true;
                    StartCoroutine(AcidDebuff());
                }
                break;
            }
            
        }
    }

    /// <summary>
    /// Scales the 0.3 base chance down by resistance percent. Resist 40 gives 0.3 - 0.3*40/100 =
    /// 0.18. At 100 or more the result is zero or negative, and since Random.value is never below 0
    /// the roll always fails.
    /// </summary>
    private bool calculate_probability(float resist)
    {
        float new_probability = m_probability - (m_probability * resist / 100);

        if (UnityEngine.Random.value < new_probability)
        {
            return true;
        }
        return false;
    }
    
    #region buffEffects_IENUMERATOR

    IEnumerator Speed2xBuff()
    {
        m_is_buff_speed = true;
        // Example with buffSpeed 10: the buff sets 20, and ice then halves it to 10. If ice ends
        // first, 20 is restored; when the buff ends, 10. This start ignores active ice: ice first
        // gives 5, and the buff then sets 20.
        m_tank_controller_script.BaseSpeed = m_tank_controller_script.buffSpeed * 2;
        m_tank_controller_script.BaseRotation = m_tank_controller_script.buffRotation * 2;

        Messenger<buff_effect, float>.Broadcast("StartBuff", buff_effect.SPEED_2X, TIME_SPEED);
        
        yield return new WaitForSeconds(TIME_SPEED);

        Messenger<buff_effect>.Broadcast("StopBuff", buff_effect.SPEED_2X);

        m_is_buff_speed = false;
        // If ice is still running, this ends at half base; IceDebuff's end then restores full
        // base.
        m_tank_controller_script.BaseSpeed = m_tank_controller_script.buffSpeed / (m_is_debuff_ice ? 2 : 1);
        m_tank_controller_script.BaseRotation = m_tank_controller_script.buffRotation / (m_is_debuff_ice ? 2 : 1);
    }

    IEnumerator Dollar_2x()
    {
        // A restart through BuffEffect stops this copy before its reset, and the new copy sets 2
        // again.
        ADD_DOLLAR_2X = 2;
        
        Messenger<buff_effect, float>.Broadcast("StartBuff", buff_effect.DOLLAR_2X, TIME_DOLLAR_2X);
        
        yield return new WaitForSeconds(TIME_DOLLAR_2X);

        ADD_DOLLAR_2X = 1;

        Messenger<buff_effect>.Broadcast("StopBuff", buff_effect.DOLLAR_2X);
    }

    IEnumerator Damage_1_5()
    {
        // Same pattern as Dollar_2x, with 1.5 on ADD_DAMAGE_2.
        ADD_DAMAGE_2 = 1.5f;
        
        Messenger<buff_effect, float>.Broadcast("StartBuff", buff_effect.DAMAGE_1_5x, TIME_DAMAGE_1_5);
        
        yield return new WaitForSeconds(TIME_DAMAGE_1_5);

        ADD_DAMAGE_2 = 1;

        Messenger<buff_effect>.Broadcast("StopBuff", buff_effect.DAMAGE_1_5x);
    }

    IEnumerator Damage2x() 
    {
        // While 4x is active, a 2x pickup exits at once without StartBuff, so ADD_DAMAGE never
        // drops from 4.
        if (ADD_DAMAGE == (int)buff_effect.DAMAGE_4X)
        {
            yield break;
        }

        ADD_DAMAGE = (int)buff_effect.DAMAGE_2X;

        Messenger<buff_effect, float>.Broadcast("StartBuff", buff_effect.DAMAGE_2X, TIME_DAMAGE);
        
        yield return new WaitForSeconds(TIME_DAMAGE);

        // If 4x took over during the wait, 4 stays. Example: 2x at 0 s and 4x at 50 s; at 120 s
        // the value stays 4, and at 170 s Damage4x sets 1.
        if (ADD_DAMAGE != (int)buff_effect.DAMAGE_4X)
        {
            ADD_DAMAGE = 1;
        }

        Messenger<buff_effect>.Broadcast("StopBuff", buff_effect.DAMAGE_2X);
    }

    IEnumerator Damage4x() 
    {
        ADD_DAMAGE = (int)buff_effect.DAMAGE_4X;

        Messenger<buff_effect, float>.Broadcast("StartBuff", buff_effect.DAMAGE_4X, TIME_DAMAGE);
        
        yield return new WaitForSeconds(TIME_DAMAGE);
        
        // An unconditional reset is enough: a 2x started during this buff exited at once, and one
        // started earlier has already ended, since both last TIME_DAMAGE.
        ADD_DAMAGE = 1;

        Messenger<buff_effect>.Broadcast("StopBuff", buff_effect.DAMAGE_4X);
    }

    IEnumerator ShootingRate()
    {
        m_is_buff_shooting_rate = true;
        // GunBurstScript uses ShootingRate as the cooldown after each burst, so 0.2 makes bursts
        // come sooner.
        m_gun_script.ShootingRate = 0.2f;

        Messenger<buff_effect, float>.Broadcast("StartBuff", buff_effect.SHOOTING_RATE, TIME_SHOOTING_RATE);

        yield return new WaitForSeconds(TIME_SHOOTING_RATE);

        m_is_buff_shooting_rate = false;
        // If acid is running, this ends at the acid rate 1 + base*2 (base 0.5 gives 2);
        // AcidDebuff's end then restores base.
        m_gun_script.ShootingRate = m_is_debuff_acid ? 1 + m_gun_script.buffShootingRate * 2 : m_gun_script.buffShootingRate;

        Messenger<buff_effect>.Broadcast("StopBuff", buff_effect.SHOOTING_RATE);
    }

    IEnumerator ResistAll2x()
    {
        // m_curr_resist records the active resist buff. A different one left here was stopped
        // before its own StopBuff, so that StopBuff is sent now. Repeating the same buff only
        // re-sends StartBuff with the full time.
        if (m_curr_resist != buff_effect.NONE && m_curr_resist != buff_effect.RESSIST_ALL_2X)
        {
            Messenger<buff_effect>.Broadcast("StopBuff", m_curr_resist);
        }
        m_curr_resist = buff_effect.RESSIST_ALL_2X;

        Messenger<buff_effect, float>.Broadcast("StartBuff", buff_effect.RESSIST_ALL_2X, TIME_RESSIST);

        // Doubles from base, e.g. fire 30 becomes 60.
        m_ds.m_resist_fire = m_ds.buffResistFire * 2;
        m_ds.m_resist_ice = m_ds.buffResistIce * 2;
        m_ds.m_resist_plasma = m_ds.buffResistPlasma * 2;
        m_ds.m_resist_acid = m_ds.buffResistAcid * 2;
        m_ds.check_max_resist();

        yield return new WaitForSeconds(TIME_RESSIST);
        

        Messenger<buff_effect>.Broadcast("StopBuff", buff_effect.RESSIST_ALL_2X);
        
        m_curr_resist = buff_effect.NONE;

        m_ds.m_resist_fire = m_ds.buffResistFire;
        m_ds.m_resist_ice = m_ds.buffResistIce;
        m_ds.m_resist_plasma = m_ds.buffResistPlasma;
        m_ds.m_resist_acid = m_ds.buffResistAcid;
    }

    IEnumerator ResistAll_40()
    {
        if (m_curr_resist != buff_effect.NONE && m_curr_resist != buff_effect.RESSITS_ALL_40)
        {
            Messenger<buff_effect>.Broadcast("StopBuff", m_curr_resist);
        }
        m_curr_resist = buff_effect.RESSITS_ALL_40;

        Messenger<buff_effect, float>.Broadcast("StartBuff", buff_effect.RESSITS_ALL_40, TIME_RESSIST);
        
        // Flat +40 on base, e.g. fire 30 becomes 70; ResistAll_80 adds 80 the same way.
        m_ds.m_resist_fire = m_ds.buffResistFire + 40;
        m_ds.m_resist_ice = m_ds.buffResistIce + 40;
        m_ds.m_resist_plasma = m_ds.buffResistPlasma + 40;
        m_ds.m_resist_acid = m_ds.buffResistAcid + 40;
        m_ds.check_max_resist();

        yield return new WaitForSeconds(TIME_RESSIST);

        Messenger<buff_effect>.Broadcast("StopBuff", buff_effect.RESSITS_ALL_40);

        m_curr_resist = buff_effect.NONE;

        m_ds.m_resist_fire = m_ds.buffResistFire;
        m_ds.m_resist_ice = m_ds.buffResistIce;
        m_ds.m_resist_plasma = m_ds.buffResistPlasma;
        m_ds.m_resist_acid = m_ds.buffResistAcid;
    }

    IEnumerator ResistAll_80()
    {
        if (m_curr_resist != buff_effect.NONE && m_curr_resist != buff_effect.RESSITS_ALL_80)
        {
            Messenger<buff_effect>.Broadcast("StopBuff", m_curr_resist);
        }
        m_curr_resist = buff_effect.RESSITS_ALL_80;
        
        Messenger<buff_effect, float>.Broadcast("StartBuff", buff_effect.RESSITS_ALL_80, TIME_RESSIST);

        m_ds.m_resist_fire = m_ds.buffResistFire + 80;
        m_ds.m_resist_ice = m_ds.buffResistIce + 80;
        m_ds.m_resist_plasma = m_ds.buffResistPlasma + 80;
        m_ds.m_resist_acid = m_ds.buffResistAcid + 80;
        m_ds.check_max_resist();
        
        yield return new WaitForSeconds(TIME_RESSIST);

        Messenger<buff_effect>.Broadcast("StopBuff", buff_effect.RESSITS_ALL_80);

        m_curr_resist = buff_effect.NONE;

        m_ds.m_resist_fire = m_ds.buffResistFire;
        m_ds.m_resist_ice = m_ds.buffResistIce;
        m_ds.m_resist_plasma = m_ds.buffResistPlasma;
        m_ds.m_resist_acid = m_ds.buffResistAcid;
    }

    /// <summary>
    /// The check runs before each tick, so time goes 0 to 14: fifteen ticks of 5, 75 health in all.
    /// StopBuff is sent about fifteen seconds after the start.
    /// </summary>
    IEnumerator Healt_5()
    {
        float time = 0;
        Messenger<buff_effect, float>.Broadcast("StartBuff", buff_effect.HEALT_5, TIME_HEALT);

        for (;;)
        {
            if (time >= TIME_HEALT)
            {
                Messenger<buff_effect>.Broadcast("StopBuff", buff_effect.HEALT_5);
                yield break;
            }
            time++;
            m_pl_script.Health += 5;
            Messenger<Vector3, string>.Broadcast("TxG", transform.position, "5");

            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Same loop with 10 per tick, 150 over fifteen ticks; a repeat pickup restarts the count at
    /// zero.
    /// </summary>
    IEnumerator Healt_10()
    {
        float time = 0;
        Messenger<buff_effect, float>.Broadcast("StartBuff", buff_effect.HEALT_10, TIME_HEALT);
        
        for (;;)
        {
            if (time >= TIME_HEALT)
            {
                Messenger<buff_effect>.Broadcast("StopBuff", buff_effect.HEALT_10);
                yield break;
            }
            
            time++;
            m_pl_script.Health += 10;
            Messenger<Vector3, string>.Broadcast("TxG", transform.position, "10");
            
            yield return new WaitForSeconds(1);
        }
    }

    #endregion // buffEffects_IENUMERATOR

    #region debuffEffects

    /// <summary>
    /// Plays the burning particles for six one-second ticks, then clears the flag so the next fire
    /// hit can roll again.
    /// </summary>
    IEnumerator FireDebuff() 
    {
        float time = 0;

        Messenger<Constants.TypeDamage, float>.Broadcast("StartDebuff", Constants.TypeDamage.FIRE, TIME_FIRE_DEBUFF);
        m_burning.SetPlayFire(true);

        for (;;)
        {
            if (time >= TIME_FIRE_DEBUFF)
            {
                m_is_debuff_fire = false;

                Messenger<Constants.TypeDamage>.Broadcast("StopDebuff", Constants.TypeDamage.FIRE);
                m_burning.SetPlayFire(false);

                yield break;
            }
            time++;
            
            // Integer Random.Range excludes the upper bound, so the raw value is 10 to 19. The
            // tick is sent as PHYSICAL, which SlotOnDamage has no case for.
            m_ds.Damage(m_ds.get_fire_damage(UnityEngine.Random.Range(10, 20)), Constants.TypeObjectDamage.PLAYER, Constants.TypeDamage.PHYSICAL);

            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator IceDebuff() 
    {
        float time = 0;
        // Halves the current value, so under Speed2xBuff the tank drops to base speed, not half of
        // base.
        m_tank_controller_script.BaseSpeed /=  2;
        m_tank_controller_script.BaseRotation /= 2;

        Messenger<Constants.TypeDamage, float>.Broadcast("StartDebuff", Constants.TypeDamage.ICE, TIME_ICE_DEBUFF);
        m_freezing.SetPlayFire(true);
        
        for (;;)
        {
            if (time >= TIME_ICE_DEBUFF)
            {
                m_is_debuff_ice = false;
                m_tank_controller_script.BaseSpeed = m_tank_controller_script.buffSpeed * (m_is_buff_speed ? 2 : 1);
                m_tank_controller_script.BaseRotation = m_tank_controller_script.buffRotation * (m_is_buff_speed ? 2 : 1);

                Messenger<Constants.TypeDamage>.Broadcast("StopDebuff", Constants.TypeDamage.ICE);
                m_freezing.SetPlayFire(false);

                yield break;
            }
            time++;
            
            // Raw ice ticks are 1 to 9 and acid ticks 5 to 14, both also sent as PHYSICAL.
            m_ds.Damage(m_ds.get_ice_damage(UnityEngine.Random.Range(1, 10)), Constants.TypeObjectDamage.PLAYER, Constants.TypeDamage.PHYSICAL);

            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator AcidDebuff() 
    {
        float time = 0;
        // Replaces the buff's 0.2 if it is running; base 0.5 gives 2.0. At the end, 0.2 is
        // restored if the buff is still on.
        m_gun_script.ShootingRate = 1 + m_gun_script.buffShootingRate * 2;

        Messenger<Constants.TypeDamage, float>.Broadcast("StartDebuff", Constants.TypeDamage.ACID, TIME_ACID_DEBUFF);
        m_dissolve.SetPlayFire(true);
        
        for (;;)
        {
            if (time >= TIME_ACID_DEBUFF)
            {
                m_is_debuff_acid = false;
                m_gun_script.ShootingRate = m_is_buff_shooting_rate ? 0.2f : m_gun_script.buffShootingRate;

                Messenger<Constants.TypeDamage>.Broadcast("StopDebuff", Constants.TypeDamage.ACID);
                m_dissolve.SetPlayFire(false);

                yield break;
            }
            time++;

            m_ds.Damage(m_ds.get_acid_damage(UnityEngine.Random.Range(5, 15)), Constants.TypeObjectDamage.PLAYER, Constants.TypeDamage.PHYSICAL);

            yield return new WaitForSeconds(1);
        }
    }
        
    #endregion // debuffEffects

}
