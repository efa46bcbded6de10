// Stands in for UnityEngine.Renderer and MeshRenderer (draw nothing; only `enabled`).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer
    {
    }
}
