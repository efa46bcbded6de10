// Stands in for UnityEngine's colliders (Collider, MeshCollider) with world bounds from position and scale.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        /// <summary>
        /// Rotation and the enabled flag are ignored here, while Unity's bounds is a world box that
        /// follows rotation and is empty while the collider is disabled.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                var local = LocalBounds();
                var scale = transform.lossyScale;
                var size = Vector3.Scale(local.size, scale);
                return new Bounds(transform.position + Vector3.Scale(local.center, scale),
                    new Vector3(System.Math.Abs(size.x), System.Math.Abs(size.y), System.Math.Abs(size.z)));
            }
        }

        internal virtual Bounds LocalBounds()
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        internal override Bounds LocalBounds()
        {
            return sharedMesh != null ? sharedMesh.bounds : base.LocalBounds();
        }
    }

    public class Mesh : Object
    {
        public Bounds bounds { get; set; }
    }
}
