// Stands in for UnityEngine.Bounds (axis-aligned box) and UnityEngine.Ray.
using System;

namespace UnityEngine
{
    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 center { get; set; }

        public Vector3 extents { get; set; }

        public Vector3 size
        {
            get { return extents * 2f; }
            set { extents = value * 0.5f; }
        }

        public Vector3 min => center - extents;

        public Vector3 max => center + extents;

        public bool Contains(Vector3 point)
        {
            var lo = min;
            var hi = max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
        }

        public bool IntersectRay(Ray ray, out float distance)
        {
            float near = 0f;
            float far = float.PositiveInfinity;
            var lo = min;
            var hi = max;
            for (int axis = 0; axis < 3; axis++)
            {
                float origin = Axis(ray.origin, axis);
                float direction = Axis(ray.direction, axis);
                if (Math.Abs(direction) < 1e-8f)
                {
                    if (origin < Axis(lo, axis) || origin > Axis(hi, axis))
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (Axis(lo, axis) - origin) / direction;
                float t2 = (Axis(hi, axis) - origin) / direction;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }

        private static float Axis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; set; }

        /// <summary>
        /// The setter stores the vector as given, while Unity's Ray normalizes a direction assigned
        /// through this property.
        /// </summary>
        public Vector3 direction { get; set; }
    }
}
