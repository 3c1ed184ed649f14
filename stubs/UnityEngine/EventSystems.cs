// Stand-in for UnityEngine.EventSystems: the event system, its pointer data and handler interfaces.
// Nothing is drawn, so a UI raycast hits only the object the start says the pointer is over.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem active;

        /// <summary>The scene's event system; one is made when the scene has none.</summary>
        public static EventSystem current
        {
            get
            {
                if (active == null) active = new GameObject("EventSystem").AddComponent<EventSystem>();
                return active;
            }
            set { active = value; }
        }

        /// <summary>Stand-in only: the UI object under the pointer, as the start hands it on; null over the world.</summary>
        public GameObject pointerOverObject;

        void OnEnable()
        {
            active = this;
        }

        public bool IsPointerOverGameObject()
        {
            return pointerOverObject != null && pointerOverObject.activeInHierarchy;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            if (IsPointerOverGameObject())
                raycastResults.Add(new RaycastResult { gameObject = pointerOverObject, screenPosition = eventData.position });
        }
    }

    public class BaseEventData
    {
        protected readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector2 screenPosition;
    }

    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }

    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
