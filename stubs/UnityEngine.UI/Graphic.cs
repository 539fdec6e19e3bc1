// Stand-in for UnityEngine.UI's Graphic, Text and Image (no Unity here): they keep their values; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        /// <summary>
        /// Reads null here; Unity returns the default material.
        /// </summary>
        public Material material;   // null: the default UI material
        public bool raycastTarget = true;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float m_FillAmount = 1f;

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        // The blank stand-in sprites have no pixel size, so the rect keeps its size.
        public void SetNativeSize() { }
    }
}
