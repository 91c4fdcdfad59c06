// A plain stand-in for the Unity engine, not Unity itself: bodies and colliders without simulation.
// Nothing moves by itself and no contact is computed: the host sends the contact messages.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = value;
        }
    }

    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        /// <summary>
        /// The box has exactly the collider's size, however the transform is scaled or rotated,
        /// unlike Unity, where bounds follow the transform.
        /// </summary>
        public Bounds bounds => new Bounds(new Vector3(transform.position.x + offset.x, transform.position.y + offset.y, transform.position.z), size);
    }

    public class BoxCollider2D : Collider2D { }

    public class CapsuleCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject { get; }

        public Collision2D(GameObject gameObject) => this.gameObject = gameObject;
    }

    public struct Bounds
    {
        public Vector3 center { get; }
        public Vector3 size { get; }

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider is not null;
    }

    public static class Physics2D
    {
        /// <summary>
        /// A mask of -1 lets this ray hit every layer, unlike Unity's default mask, which skips the
        /// Ignore Raycast layer.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) =>
            BoxCast(origin, new Vector2(0, 0), 0f, direction, distance, -1);

        // The box moved from origin along direction up to distance, against the bounds of the colliders
        // on active objects whose layer is in the mask; the nearest is returned.
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            // The angle argument is ignored, so the box is never rotated, unlike Unity.
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (var collider in Engine.LiveComponents().OfType<Collider2D>().Where(c => (layerMask >> c.gameObject.layer & 1) != 0))
            {
                var bounds = collider.bounds;
                float enter = 0, leave = distance;
                if (Crosses(origin.x, direction.x, bounds.center.x, (bounds.size.x + size.x) / 2, ref enter, ref leave) &&
                    Crosses(origin.y, direction.y, bounds.center.y, (bounds.size.y + size.y) / 2, ref enter, ref leave) &&
                    enter < nearest)
                {
                    nearest = enter;
                    hit.collider = collider;
                }
            }
            return hit;
        }

        static bool Crosses(float origin, float direction, float center, float half, ref float enter, ref float leave)
        {
            float low = center - half - origin, high = center + half - origin;
            if (direction == 0)
            {
                return low <= 0 && high >= 0;
            }
            enter = Math.Max(enter, Math.Min(low / direction, high / direction));
            leave = Math.Min(leave, Math.Max(low / direction, high / direction));
            return enter <= leave;
        }
    }
}
