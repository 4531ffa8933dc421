/*
 * Drives a continuous laser beam from this object along its local up axis. StartLaser and
 * StopLaser each cancel every coroutine on the component first, so only one phase runs at a time.
 * Attak fades the muzzle sprite in and starts the flash blink. It then spawns a pooled impact
 * effect and, each frame, raycasts, draws the line to the nearest solid hit and applies damage at
 * most every 0.1 seconds. LaserOff hides the flash, returns the effect to the pool, collapses the
 * line and fades the muzzle sprite out. Awake must run first, because it caches the child
 * renderers and builds the hit mask.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LaserGun : MonoBehaviour 
{
    public GameObject m_anim_explosion_prefab;
    /// <summary>
    /// Pooled impact effect instance. It exists from Attak's spawn until LaserOff or the next
    /// StartLaser despawns it, and it is moved to the beam's end every frame.
    /// </summary>
    private GameObject m_anim_explosion;
    public float m_max_distance_laser = 70.0f;

    public Constants.TypeDamage type_damage = Constants.TypeDamage.PLASMA;
    /// <summary>
    /// Passed to DamageScript with each hit, and it also decides which extra layer Awake drops from
    /// the mask. Awake builds the mask once, so changing this later affects damage scaling but not
    /// which layers the ray can hit.
    /// </summary>
    public Constants.TypeObjectDamage m_damage_object = Constants.TypeObjectDamage.PLAYER;
    public Constants.TypeObjectDamage TypeObject { 
        get { return m_damage_object; }
        set { m_damage_object = value; } 
    }

    private LineRenderer m_line_render;
    private SpriteRenderer m_boss_1_gun_laser;
    private SpriteRenderer m_boss_1_gun_laser_flash;

    public int m_damage = 25;

    /// <summary>
    /// Layers the raycast may hit: every layer except Water and the one chosen below.
    /// </summary>
    int layerMask;

    void Awake () 
    {
        m_line_render = transform.Find("Laser").GetComponent<LineRenderer>();
        m_line_render.sortingOrder = 21;
        m_boss_1_gun_laser       = transform.Find("boss_1_gun_laser").GetComponent<SpriteRenderer>();
        m_boss_1_gun_laser_flash = transform.Find("boss_1_gun_laser_flash").GetComponent<SpriteRenderer>();
        m_boss_1_gun_laser.enabled       = false;
        m_boss_1_gun_laser_flash.enabled = false;
        layerMask = 1 << LayerMask.NameToLayer("Water"); 
        // A PLAYER gun leaves out the Enemy layer and any other gun leaves out the Player layer.
        // The inversion on the next step turns this exclusion set into the final mask.
        if (TypeObject == Constants.TypeObjectDamage.PLAYER) layerMask |= 1 << LayerMask.NameToLayer("Enemy");
        else layerMask |= 1 << LayerMask.NameToLayer("Player");
        layerMask = ~layerMask;
    }

    public void StartLaser()
    {
        // StopAllCoroutines also kills a running LaserOff or BlinkFlash, so a call during the
        // fade-out restarts from Attak's first delay.
        StopAllCoroutines();
        if (m_anim_explosion != null)
        {
            SimplePool.Despawn(m_anim_explosion);
            m_anim_explosion = null;
        }
        StartCoroutine(Attak());
    }

    public void StopLaser()
    {
        // Without this stop, the Attak loop and BlinkFlash would keep running, since neither ends
        // on its own.
        StopAllCoroutines();
        StartCoroutine(LaserOff());
    }

    IEnumerator LaserOff()
    {
        m_boss_1_gun_laser_flash.enabled = false;
        SimplePool.Despawn(m_anim_explosion);
        m_anim_explosion = null;
        // Both ends of the line are set to the same point, so the beam has zero length.
        m_line_render.SetPosition(0, new Vector3(0.0f, 0.0f, 0.0f));
        m_line_render.SetPosition(1, new Vector3(0.0f, 0.0f, 0.0f));
        
        float ElapsedTime = 0.0f;
        float TotalTime = 1.0f;
        // The fade keeps the sprite's current RGB and only moves alpha down to 0 over TotalTime.
        Color start_color_gun_laser = m_boss_1_gun_laser.color;
        Color end_color_gun_laser = start_color_gun_laser;
        start_color_gun_laser.a = 1.5f;
        end_color_gun_laser.a = 0f;
        m_boss_1_gun_laser.color = start_color_gun_laser;

        while (ElapsedTime < TotalTime) 
        {
            ElapsedTime += Time.deltaTime;
            // On the last frame ElapsedTime/TotalTime goes past 1; Color.Lerp clamps t, so the
            // final alpha is exactly the end value.
            m_boss_1_gun_laser.color = Color.Lerp(start_color_gun_laser, end_color_gun_laser, (ElapsedTime / TotalTime));
            yield return null;
        }

        m_boss_1_gun_laser.enabled = false;
    }

    /// <summary>
    /// Ping-pongs the flash alpha between 0 and 1, swapping the endpoints each time a half period
    /// passes. It loops until the component's coroutines are stopped.
    /// </summary>
    IEnumerator BlinkFlash()
    {
        float ElapsedTime = 0.0f;
        float TotalTime = 0.5f;
        
        m_boss_1_gun_laser_flash.enabled = true;

        Color buff_color;
        Color start_color_gun_laser = m_boss_1_gun_laser_flash.color;
        Color end_color_gun_laser = start_color_gun_laser;
        start_color_gun_laser.a = 0;
        end_color_gun_laser.a = 1f;
        m_boss_1_gun_laser_flash.color = start_color_gun_laser;

        while (true)
        {
            // Example: once elapsed reaches 0.52 s, the endpoints swap and elapsed resets to 0, so
            // the next frames fade from alpha 1 back toward 0. Any overshoot past 0.5 s is dropped
            // rather than carried over.
            if (ElapsedTime > TotalTime)
            {
                ElapsedTime = 0;
                buff_color = start_color_gun_laser;
                start_color_gun_laser = end_color_gun_laser;
                end_color_gun_laser = buff_color;
            }
            ElapsedTime += Time.deltaTime;
            m_boss_1_gun_laser_flash.color = Color.Lerp(start_color_gun_laser, end_color_gun_laser, (ElapsedTime / TotalTime));
            yield return null;
        }
    }
    
    /// <summary>
    /// The sequence is a 0.2 s delay, a 1 s fade-in of the muzzle sprite, the flash start, and a
    /// 0.1 s pause, followed by the endless beam loop.
    /// </summary>
    IEnumerator Attak()
    {
        float ElapsedTime = 0.0f;
        float TotalTime = 1.0f;
        
        yield return new WaitForSeconds(0.2f);

        //Появление лазера с места вылета
        m_boss_1_gun_laser.enabled = true;

        Color start_color_gun_laser = m_boss_1_gun_laser.color;
        Color end_color_gun_laser = start_color_gun_laser;
        start_color_gun_laser.a = 0f;
        end_color_gun_laser.a = 1f;
        m_boss_1_gun_laser.color = start_color_gun_laser;

        while (ElapsedTime < TotalTime) 
        {
            ElapsedTime += Time.deltaTime;
            m_boss_1_gun_laser.color = Color.Lerp(start_color_gun_laser, end_color_gun_laser, (ElapsedTime / TotalTime));
            yield return null;
        }
        StartCoroutine(BlinkFlash());
        yield return new WaitForSeconds(0.1f);
        
        Vector2 point = new Vector2(0.0f, 0.0f);
        GameObject hit_object = null;

        m_anim_explosion = SimplePool.Spawn(m_anim_explosion_prefab, transform.position, transform.rotation);
        // The beam is redrawn every frame, but this cooldown limits damage to one application per
        // 0.1 s, about ten per second.
        float shoot_cooldown = 0.0f;
        while (true)
        {
            if (shoot_cooldown > 0)
            {
                shoot_cooldown -= Time.deltaTime;
            }

            RaycastHit2D[] hits;
            // RaycastAll returns every collider in the mask along the ray, up to
            // m_max_distance_laser, in no order the loop relies on.
            hits = Physics2D.RaycastAll(m_line_render.transform.position, transform.up, m_max_distance_laser, layerMask);
            // Starts at 100, above the default 70-unit range, so any hit closer than 100 can
            // replace it. The loop keeps the nearest qualifying hit.
            float dist_object = 100;
            point = new Vector2(0.0f, 0.0f);
            hit_object = null;
            foreach (RaycastHit2D hit in hits) 
            {
                // Trigger colliders and the gun's own object are skipped, so the beam stops only
                // at solid colliders on other objects.
                if (hit.collider.isTrigger || hit.transform.gameObject == gameObject) continue;
                if (dist_object > hit.distance) 
                {
                    dist_object = hit.distance;
                    hit_object = hit.transform.gameObject;
                    point = hit.point;
                }
            }

            if (hit_object != null) 
            {
                m_line_render.SetPosition(0, m_line_render.transform.position);
                m_line_render.SetPosition(1, point);
                m_anim_explosion.transform.position = point;
                if (shoot_cooldown <= 0) 
                {
                    shoot_cooldown = 0.1f;
                    // Damage applies only when the hit object itself carries a DamageScript; other
                    // solid hits just block the beam.
                    DamageScript damagescript = hit_object.transform.gameObject.GetComponent<DamageScript>();
                    if (damagescript) 
                    {
                        // Each tick deals a random amount between half and full m_damage. Example:
                        // 25 gives 12.5 to 25 per tick.
                        float start_damage = m_damage * 0.5f;
                        float end_damage = m_damage;
                        // ENEMY damage is multiplied by both EffectSystem factors. Example:
                        // factors 1.2 and 1.5 combine to 1.8, turning 12.5–25 into 22.5–45.
                        if(m_damage_object == Constants.TypeObjectDamage.ENEMY)
                        {
                            start_damage *= EffectSystem.ADD_DAMAGE;
                            end_damage *= EffectSystem.ADD_DAMAGE;
                            start_damage *= EffectSystem.ADD_DAMAGE_2;
                            end_damage *= EffectSystem.ADD_DAMAGE_2;
                            
                        }
                        damagescript.Damage(Random.Range(start_damage, end_damage), m_damage_object, type_damage);
                    }
                }
            }
            else 
            {
                // When nothing is hit, the beam is drawn at full length along up, and the impact
                // effect sits at the far end.
                m_line_render.SetPosition(0, m_line_render.transform.position);
                m_line_render.SetPosition(1, m_line_render.transform.position + (transform.up * m_max_distance_laser));
                m_anim_explosion.transform.position = m_line_render.transform.position + (transform.up * m_max_distance_laser);
            }
            yield return null;
        }
    }
}
