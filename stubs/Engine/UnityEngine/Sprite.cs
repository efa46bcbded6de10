// Stands in for UnityEngine.Sprite: a blank placeholder that carries only its name.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
