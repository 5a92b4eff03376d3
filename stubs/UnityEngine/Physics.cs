// Stand-in for UnityEngine's Collider, Rigidbody, Ray, RaycastHit and Physics: a raycast hits only a tapped object.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>While a tap from EngineHost.TapWorld is delivered, every ray hits the tapped object, if it is active.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default;
            GameObject target = Input.tapTarget;
            // Unlike Unity, which casts against scene colliders, this ignores the ray's direction
            // and maxDistance and reports the tapped object's position as the hit point, even when
            // it has no collider and collider is null.
            if (target == null || !target.activeInHierarchy) return false;
            hitInfo = new RaycastHit
            {
                collider = target.GetComponentInChildren<Collider>(),
                transform = target.transform,
                point = target.transform.position,
                distance = (target.transform.position - ray.origin).magnitude,
            };
            return true;
        }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity) => Raycast(ray, out _, maxDistance);
    }
}
