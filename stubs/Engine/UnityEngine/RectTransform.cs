// Stands in for UnityEngine.RectTransform: a Transform with a size and pivot (anchors fixed at the parent's centre).
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Rect rect => new Rect(sizeDelta.x, sizeDelta.y);
    }
}
