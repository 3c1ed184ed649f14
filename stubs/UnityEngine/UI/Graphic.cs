// Stand-in for the Unity UI's graphics: Text and Image hold what they are told; nothing is drawn.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        /// <summary>Sizes the object's RectTransform to the sprite's own size.</summary>
        public void SetNativeSize()
        {
            if (sprite != null && transform is RectTransform rect) rect.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }
}
