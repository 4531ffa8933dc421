// Stand-in for the Unity engine: the 2D physics step, trigger/collision messages and camera visibility messages.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PhysicsWorld
    {
        // Touching collider pairs, true when the pair is a trigger contact.
        private static Dictionary<(Collider2D, Collider2D), bool> s_contacts = new Dictionary<(Collider2D, Collider2D), bool>();
        private static HashSet<SpriteRenderer> s_visible = new HashSet<SpriteRenderer>();

        internal static void Step(float step)
        {
            foreach (Rigidbody2D body in EngineHost.ActiveSceneComponents<Rigidbody2D>()) body.Step(step);
            List<Collider2D> cs = Physics2D.Colliders(~0);
            List<Rigidbody2D> bodies = cs.ConvertAll(c => c.Body);
            Dictionary<(Collider2D, Collider2D), bool> now = new Dictionary<(Collider2D, Collider2D), bool>();
            List<(Collider2D, Collider2D, bool)> enters = new List<(Collider2D, Collider2D, bool)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Collider2D a = cs[i], b = cs[j];
                    if (ReferenceEquals(bodies[i], bodies[j]) || !a.Touches(b)) continue;
                    if (!s_contacts.Remove((a, b), out bool trigger) && !s_contacts.Remove((b, a), out trigger))
                        enters.Add((a, b, trigger = a.isTrigger || b.isTrigger));
                    now[(a, b)] = trigger;
                }
            Dictionary<(Collider2D, Collider2D), bool> gone = s_contacts;
            s_contacts = now;
            // Only ended trigger contacts get an exit message here. Ended collisions send nothing,
            // and no Stay messages are sent on any step, whereas Unity sends OnCollisionExit2D,
            // OnTriggerStay2D and OnCollisionStay2D.
            foreach (KeyValuePair<(Collider2D, Collider2D), bool> p in gone)
                if (p.Value)
                {
                    Send(p.Key.Item1, "OnTriggerExit2D", p.Key.Item2);
                    Send(p.Key.Item2, "OnTriggerExit2D", p.Key.Item1);
                }
            foreach ((Collider2D a, Collider2D b, bool trigger) in enters)
                if (trigger)
                {
                    Send(a, "OnTriggerEnter2D", b);
                    Send(b, "OnTriggerEnter2D", a);
                }
                else
                {
                    Send(a, "OnCollisionEnter2D", new Collision2D(b));
                    Send(b, "OnCollisionEnter2D", new Collision2D(a));
                }
        }

        private static void Send(Collider2D c, string method, object arg)
        {
            if (c == null) return;
            c.gameObject.SendEngineMessage(method, arg);
            Rigidbody2D body = c.Body;
            if (body != null && body.gameObject != c.gameObject) body.gameObject.SendEngineMessage(method, arg);
        }

        internal static void UpdateVisibility()
        {
            // Visibility is judged against Camera.main alone, as an unrotated orthographic box;
            // Unity sends these messages according to any camera's view, perspective ones
            // included.
            Camera cam = Camera.main;
            HashSet<SpriteRenderer> now = new HashSet<SpriteRenderer>();
            foreach (SpriteRenderer r in EngineHost.ActiveSceneComponents<SpriteRenderer>())
            {
                if (!r.enabled || cam == null) continue;
                Vector3 p = cam.transform.position;
                float h = cam.orthographicSize, w = h * cam.aspect;
                Bounds b = r.bounds;
                if (b.min.x > p.x + w || b.max.x < p.x - w || b.min.y > p.y + h || b.max.y < p.y - h) continue;
                now.Add(r);
                if (!s_visible.Remove(r)) r.gameObject.SendEngineMessage("OnBecameVisible", null);
            }
            foreach (SpriteRenderer r in s_visible)
                if (r != null) r.gameObject.SendEngineMessage("OnBecameInvisible", null);
            s_visible = now;
        }

        internal static void Reset()
        {
            s_contacts.Clear();
            s_visible.Clear();
        }
    }
}
