// Stand-in for the Unity engine: Rigidbody2D, a top-down body moved by its velocity and added forces.
using System;

namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        private Vector2 m_force;

        public Vector2 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }

        public void AddForce(Vector2 force)
        {
            m_force += force;
        }

        internal void Step(float step)
        {
            Vector2 v = velocity + m_force * (step / mass);
            m_force = Vector2.zero;
            velocity = v * Math.Max(0f, 1f - drag * step);
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + velocity.x * step, p.y + velocity.y * step, p.z);
        }
    }
}
