// Stands in for UnityEngine.UI.Image: holds the sprite and fill amount.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        private float _fillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }
    }
}
