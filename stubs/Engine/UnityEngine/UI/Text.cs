// Stands in for UnityEngine.UI.Text: holds the shown string and font size.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text { get; set; } = "";

        public int fontSize { get; set; } = 14;
    }
}
