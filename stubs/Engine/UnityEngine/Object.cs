// Stands in for UnityEngine.Object: names, destruction (with Unity's destroyed-equals-null).
namespace UnityEngine
{
    public class Object
    {
        private string _name;

        internal bool IsDestroyed { get; set; }

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            if (obj is GameObject || obj is Component)
            {
                if (!EngineHost.PendingDestroy.Contains(obj))
                {
                    EngineHost.PendingDestroy.Add(obj);
                }
                return;
            }
            // Other objects, such as assets, count as destroyed at once here, while Unity delays
            // every destruction until after the current frame's Update loop.
            obj.IsDestroyed = true;
        }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.IsDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.IsDestroyed;
            bool bNull = ReferenceEquals(b, null) || b.IsDestroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsDestroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }
}
