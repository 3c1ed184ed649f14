// Stand-in for the Unity UI's graphics: Text and Image hold what they are told; nothing is drawn.
namespace UnityEngine.UI
{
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
        public float fillAmount = 1f;
    }
}
