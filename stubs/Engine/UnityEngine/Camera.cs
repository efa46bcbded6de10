// Stands in for UnityEngine.Camera: `Camera.main` is the first enabled camera on an active object.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main =>
            EngineHost.Behaviours.OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled);
    }
}
