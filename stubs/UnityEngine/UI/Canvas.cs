// Stand-in for the Unity UI's canvas parts: Canvas marks a UI root, CanvasGroup fades and locks
// the controls under it, CanvasScaler keeps the reference resolution, ScrollRect its scroll place.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        /// <summary>False turns off every Selectable under this object (see Selectable.IsInteractable).</summary>
        public bool interactable = true;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour
    {
        /// <summary>Scroll place from (0,0), bottom left, to (1,1), top right.</summary>
        public Vector2 normalizedPosition { get; set; }
    }
}
