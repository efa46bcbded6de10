// Stands in for UnityEngine.UI.Selectable: the base of interactive UI elements.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour
    {
    }
}
