// Stands in for UnityEngine.KeyCode (Unity's numbering).
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }
}
