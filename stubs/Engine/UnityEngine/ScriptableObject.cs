// Stands in for UnityEngine.ScriptableObject: a data asset; Awake and OnEnable run when it is created or loaded.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.Loaded();
            return asset;
        }

        internal void Loaded()
        {
            Messages.Call(this, "Awake");
            Messages.Call(this, "OnEnable");
        }
    }
}
