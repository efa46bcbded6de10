// Stands in for UnityEngine.EventSystems.PointerEventData: the pointer's screen position and the camera that saw the press.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }

        public Camera pressEventCamera { get; set; }
    }
}
