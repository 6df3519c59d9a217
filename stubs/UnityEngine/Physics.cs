// Stand-in for the engine's 2D physics (UnityEngine is not on these machines): box colliders,
// which the frame loop tests for overlap to send OnTriggerEnter2D, and a raycast at a point.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal virtual Vector2 Size => Vector2.zero;
        internal Vector2 Center => (Vector2)transform.position + offset;

        internal bool Overlaps(Collider2D other)
        {
            Vector2 d = Center - other.Center, reach = (Size + other.Size) / 2;
            return Mathf.Abs(d.x) < reach.x && Mathf.Abs(d.y) < reach.y;
        }

        internal bool Contains(Vector2 point)
        {
            Vector2 d = point - Center;
            return Mathf.Abs(d.x) <= Size.x / 2 && Mathf.Abs(d.y) <= Size.y / 2;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 Size => size;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>The scripts cast the camera's ray, which points into the screen and so has no 2D
        /// direction: the hit is the collider under the origin, among the enabled colliders on the mask's
        /// layers; of several, the one made last.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            foreach (Collider2D c in Engine.FindAll<Collider2D>())
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Contains(origin)) hit.collider = c;
            return hit;
        }
    }
}
