// Stand-in for Unity's UGUI (UnityEngine.UI.Graphic, Text, Image) and UnityEngine.FontStyle:
// components that keep their text, colour, sprite and fill. Nothing is drawn.
namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}

namespace UnityEngine.UI
{
    // Unity's UI graphics live on a RectTransform.
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string content = "";

        /// <summary>null is kept as "", as Unity does.</summary>
        public string text { get => content; set => content = value ?? ""; }
        public FontStyle fontStyle { get; set; }
    }

    public class Image : MaskableGraphic
    {
        public enum OriginVertical { Bottom, Top }

        float amount = 1f;

        public Sprite sprite { get; set; }
        public int fillOrigin { get; set; }

        /// <summary>Kept between 0 and 1, as Unity does.</summary>
        public float fillAmount { get => amount; set => amount = Mathf.Clamp01(value); }
    }
}
