// Stands in for UnityEngine.Physics raycasts (against the world bounds of active, enabled colliders) and RaycastHit.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance = Mathf.Infinity)
        {
            var hits = Cast(origin, direction, maxDistance);
            int count = System.Math.Min(hits.Count, results.Length);
            for (int i = 0; i < count; i++)
            {
                results[i] = hits[i];
            }
            return count;
        }

        private static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            var ray = new Ray(origin, direction);
            var hits = new List<RaycastHit>();
            foreach (var go in EngineHost.Objects.ToList())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (var collider in go.Components.OfType<Collider>())
                {
                    var box = collider.bounds;
                    if (!collider.enabled || box.Contains(origin) || !box.IntersectRay(ray, out float distance) || distance > maxDistance)
                    {
                        continue;
                    }
                    hits.Add(new RaycastHit
                    {
                        collider = collider,
                        rigidbody = collider.attachedRigidbody,
                        distance = distance
                    });
                }
            }
            return hits;
        }
    }

    /// <summary>
    /// Carries only collider, rigidbody and distance; Unity's RaycastHit also gives point, normal
    /// and transform.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public Rigidbody rigidbody { get; internal set; }

        public float distance { get; set; }
    }
}
