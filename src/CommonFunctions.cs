/*
 * Applies radial explosion effects in 2D. Each helper measures a body's distance from the blast
 * centre and scales the force, and optionally the damage, by a linear falloff of one minus
 * distance over radius. The area helpers gather every non-trigger collider in the circle through
 * Physics2D and push any Rigidbody2D they find. The damage variant also hands the scaled amount to
 * a DamageScript, which applies resistances and notifies health. The single-body helpers apply the
 * same push to one given Rigidbody2D without any overlap query.
 */
using System.Collections.Generic;
using UnityEngine;


public static class CommonFunctions
{
    /// <summary>
    /// Falloff example: with radius 4, a body 1 unit away gets wearoff 0.75, so damage 40 becomes
    /// 30 before resistances. The damage is always sent as physical, with the object flag passed
    /// through.
    /// </summary>
    public static void ExplosionDamageAndForceALL(float explosionForce, Vector3 explosionPosition, float explosionRadius, float damage, Constants.TypeObjectDamage type_object = Constants.TypeObjectDamage.ALL)
    {
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(new Vector2(explosionPosition.x, explosionPosition.y), explosionRadius);
            HashSet<GameObject> hit_objects = new HashSet<GameObject>();
            foreach (Collider2D collider in colliders)
            {
                // Trigger colliders are skipped, so sensor zones are neither pushed nor damaged, and
                // an object with several solid colliders is pushed and damaged once.
                if (collider.isTrigger || !hit_objects.Add(collider.gameObject))
                    continue;

                // explosion direction and power modify
                Vector2 dir = collider.transform.position - explosionPosition;
                // Distance is measured from the collider's transform, not from its closest point.
                // A large body whose centre lies outside the radius can still be caught, and its
                // wearoff is then clamped to 0.
                float wearoff = 1 - (dir.magnitude / explosionRadius);
                if (wearoff <= 0.0f)
                    wearoff = 0.0f;

                // explosion force
                Rigidbody2D rig = collider.GetComponent<Rigidbody2D>();
                if (rig != null)
                {
                    rig.AddForce(dir.normalized * explosionForce * wearoff);
                }

                // explosion damage 
                DamageScript ds = collider.gameObject.GetComponent<DamageScript>();
                if (ds)
                {
                    // At wearoff 0 this is 0, but DamageScript raises anything below 1 to 1, so
                    // every caught body loses at least one point.
                    float real_damage = damage * wearoff;
                    ds.Damage(real_damage, type_object);
                }
            }
        }
    }

    /// <summary>
    /// Push-only variant; colliders without a Rigidbody2D are ignored.
    /// </summary>
    public static void ExplosionForceALL(float explosionForce, Vector3 explosionPosition, float explosionRadius)
    {
        Collider2D[] colliders = Physics2D.OverlapCircleAll(new Vector2(explosionPosition.x, explosionPosition.y), explosionRadius);
        HashSet<GameObject> hit_objects = new HashSet<GameObject>();
        foreach (Collider2D collider in colliders)
        {
            if (collider.isTrigger || !hit_objects.Add(collider.gameObject))
                continue;

            // explosion force
            Rigidbody2D rig = collider.GetComponent<Rigidbody2D>();
            if (rig != null)
            {
                Vector2 dir = rig.transform.position - explosionPosition;
                float wearoff = 1 - (dir.magnitude / explosionRadius);
                if (wearoff <= 0.0f)
                    wearoff = 0.0f;

                rig.AddForce(dir.normalized * explosionForce * wearoff);
            }
        }
    }

    // Apply a force to a rigidbody2D that simulates explosion effects.
    public static void AddExplosionForce(Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius)
    {
        // A body exactly at the centre has a zero direction, and normalizing it gives zero, so it
        // receives no push.
        Vector2 dir = body.transform.position - explosionPosition;
        // Same falloff as the area helpers, so a body beyond the radius gets no force.
        float wearoff = 1 - (dir.magnitude / explosionRadius);
        if (wearoff <= 0.0f)
            wearoff = 0.0f;

        body.AddForce(dir.normalized * explosionForce * wearoff);
    }

    // Apply a force to a rigidbody 2D that simulates explosion effects.
    public static void AddExplosionForce(Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius, float upliftModifier)
    {
        Vector2 dir = body.transform.position - explosionPosition;
        float wearoff = 1 - (dir.magnitude / explosionRadius);
        if (wearoff <= 0.0f)
            wearoff = 0.0f;

        Vector3 baseForce = dir.normalized * explosionForce * wearoff;
        body.AddForce(baseForce);

        // The uplift does not depend on the body's distance: upliftModifier 1 with radius 4 adds
        // 0.75 of the force straight up.
        float upliftWearoff = 1 - (upliftModifier / explosionRadius);
        Vector3 upliftForce = Vector2.up * explosionForce * upliftWearoff;
        body.AddForce(upliftForce);
    }
}
