// Stand-in for the Unity engine: Collision2D, what OnCollisionEnter2D receives about the other side.
namespace UnityEngine
{
    public class Collision2D
    {
        internal Collision2D(Collider2D other)
        {
            collider = other;
        }

        public Collider2D collider { get; }
        public Transform transform => collider.BodyTransform;
        public GameObject gameObject => transform.gameObject;
    }
}
