// Stands in for UnityEngine.UI.Graphic: the base of drawn UI elements (on a RectTransform); nothing is drawn.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
    }
}
