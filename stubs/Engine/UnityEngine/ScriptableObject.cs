// Stands in for UnityEngine.ScriptableObject: a data asset; Awake and OnEnable run when it is loaded.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal void Loaded()
        {
            Messages.Call(this, "Awake");
            Messages.Call(this, "OnEnable");
        }
    }
}
