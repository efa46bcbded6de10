// Stands in for UnityEngine.GameObject: components, activity (OnEnable/OnDisable), search, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        private bool _activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            EngineHost.Objects.Add(this);
            AttachNew(new Transform());
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; private set; }

        public GameObject gameObject => this;

        public int layer { get; set; }

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy =>
            !IsDestroyed && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name)
        {
            return EngineHost.Objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (was != activeInHierarchy)
            {
                RefreshHierarchy();
            }
        }

        internal void RefreshHierarchy()
        {
            foreach (var behaviour in Components.OfType<Behaviour>().ToList())
            {
                behaviour.RefreshState();
            }
            foreach (var child in transform.Children.ToList())
            {
                if (child.gameObject._activeSelf)
                {
                    child.gameObject.RefreshHierarchy();
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type.IsInstanceOfType(transform))
            {
                return transform;
            }
            // Only the first type named by each RequireComponent is added here, while Unity also
            // adds the second and third types the attribute can name.
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            if (component is Transform newTransform)
            {
                ReplaceTransform(newTransform);
                return newTransform;
            }
            AttachNew(component);
            return component;
        }

        private void AttachNew(Component component)
        {
            component.gameObject = this;
            Components.Add(component);
            if (component is Transform t)
            {
                transform = t;
            }
            if (component is Behaviour behaviour)
            {
                EngineHost.Behaviours.Add(behaviour);
                behaviour.RefreshState();
            }
        }

        private void ReplaceTransform(Transform replacement)
        {
            var old = transform;
            replacement.gameObject = this;
            replacement.localPosition = old.localPosition;
            replacement.localRotation = old.localRotation;
            replacement.localScale = old.localScale;
            replacement.ParentTransform = old.ParentTransform;
            replacement.ParentTransform?.Children.Insert(replacement.ParentTransform.Children.IndexOf(old), replacement);
            replacement.ParentTransform?.Children.Remove(old);
            foreach (var child in old.Children)
            {
                child.ParentTransform = replacement;
                replacement.Children.Add(child);
            }
            Components[Components.IndexOf(old)] = replacement;
            transform = replacement;
        }

        public T GetComponent<T>()
        {
            foreach (var c in Components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return Components.FirstOrDefault(type.IsInstanceOfType);
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            GetComponentsInChildren(false, results);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            CollectInChildren(includeInactive, results);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    var found = t.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        private void CollectInChildren<T>(bool includeInactive, List<T> results)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (var c in Components)
            {
                if (c is T found)
                {
                    results.Add(found);
                }
            }
            foreach (var child in transform.Children)
            {
                child.gameObject.CollectInChildren(includeInactive, results);
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (var behaviour in Components.OfType<MonoBehaviour>().ToList())
            {
                received |= Messages.Send(behaviour, methodName, value);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal void DestroyNow()
        {
            foreach (var child in transform.Children.ToList())
            {
                child.gameObject.DestroyNow();
            }
            foreach (var component in Components.ToList())
            {
                component.DestroyNow();
            }
            transform.ParentTransform?.Children.Remove(transform);
            transform.ParentTransform = null;
            EngineHost.Objects.Remove(this);
            IsDestroyed = true;
        }
    }
}
