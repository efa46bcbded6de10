// Stands in for UnityEngine.Rigidbody (no simulation; it groups colliders for raycast hits).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
    }
}
