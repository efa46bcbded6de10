// Stands in for UnityEngine.UI.Text: holds the shown string.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }
}
