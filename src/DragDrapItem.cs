/*
 * Lets a UI item be dragged out over the 3D scene and dropped onto an animal. Pressing it turns on
 * the Toggle above it, and dragging moves it to the pointer, raised by touchFingerYOffset so the
 * finger does not cover it. Releasing puts it back at the position stored in Start and casts a ray
 * from the main camera at the release point, sending OnTouch up the hierarchy of a hit object on
 * the animal layer. Start must run before any drag, because it stores the rest position and the
 * expanded resolution used to map screen pixels to canvas units.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragDrapItem : MonoBehaviour, IPointerDownHandler, IDragHandler, IEndDragHandler
{
    private Vector2 pointerOffset;
    private RectTransform panelRectTransform;
    /// <summary>
    /// Canvas units by which the dragged item is lifted above the pointer.
    /// </summary>
    private static float touchFingerYOffset = 40; //사용자가터치하였을때 손가락에 가려지지 않도록 

    private CanvasScaler scaler;
    private Camera mainCam;
    private Vector2 anchoredPositionOrigine;
    private Vector2 expandedUIresolution;

    void Awake()
    {
    }

    void Start()
    {

        scaler = GetComponentInParent<CanvasScaler>();

        Canvas canvas = GetComponentInParent<Canvas>();
        mainCam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        // panelRectTransform stays null without a parent Canvas, and OnDrag then returns without
        // moving anything.
        if (canvas != null)
        {
            panelRectTransform = transform as RectTransform;
        }

       	anchoredPositionOrigine = panelRectTransform.anchoredPosition;

       
        //해상도를 댑치면 가질 수 있는 해상도 값으로 바꾸어줌
        float currentScreenRate = (float)Screen.width / (float)Screen.height;
        // Widens the reference resolution along one axis to match the screen's aspect: a 1280x720
        // reference on a 2400x1080 screen (ratio 2.22 > 1.78) gives about 1600x720, while on a
        // narrower screen the width stays and the height grows.
        float canvasScreenRate = scaler.referenceResolution.x / scaler.referenceResolution.y;
        if(currentScreenRate > canvasScreenRate){
            expandedUIresolution.x = scaler.referenceResolution.y * currentScreenRate;
            expandedUIresolution.y = scaler.referenceResolution.y;
        }else{
            expandedUIresolution.x = scaler.referenceResolution.x;
            expandedUIresolution.y = scaler.referenceResolution.x / currentScreenRate;
        }
        
    }

    public void OnPointerDown(PointerEventData data)
    {
		// Selects the Toggle on this object or a parent as soon as it is pressed, before any drag
		// begins.
		GetComponentInParent<Toggle>().isOn = true;
    }

    public void OnEndDrag(PointerEventData data)
    {
		//데코레이션 설치UI를 보이기전 위치로 돌림
        panelRectTransform.anchoredPosition = anchoredPositionOrigine;

        RaycastHit hit;
        hit = new RaycastHit();

        Ray ray = Camera.main.ScreenPointToRay(data.position);
		// Only the first collider along the ray is checked; if it is not on the animal layer, the
		// drop does nothing.
		if (Physics.Raycast(ray, out hit))
		{
			int animalLayer = LayerMask.NameToLayer("animal");
			if (hit.collider.gameObject.layer == animalLayer)
			{
				hit.transform.SendMessageUpwards("OnTouch");
			}
		}
    }

    // 마우스/손의 위치가 변할 때마다 호출되는 메소드
    public void OnDrag(PointerEventData data)
    {
        if (panelRectTransform == null)
        {
            return;
        }

        // Maps pointer pixels into the expanded resolution; for example, x = 1200 of 2400 pixels
        // becomes 800 of 1600.
        Vector2 ScaledPosition = new Vector2(((data.position.x * expandedUIresolution.x) / Screen.width), (data.position.y * expandedUIresolution.y) / Screen.height);

        // Measures the point from the reference centre, divides by the camera viewport's width and
        // height, then adds the centre back, so a viewport smaller than the screen stretches
        // distances from the centre.
        Vector2 ScreenPosition = new Vector2((ScaledPosition.x - scaler.referenceResolution.x / 2) / mainCam.rect.width + scaler.referenceResolution.x / 2,
                                     (ScaledPosition.y - scaler.referenceResolution.y / 2) / mainCam.rect.height + scaler.referenceResolution.y / 2);

        //여기서 transform은 UI자체로서 transform.localPosition으로 그리드의 상대적인 위치를 파악함
        RectTransform parentRect = this.transform.parent as RectTransform;
        RectTransform grandParentRect = this.transform.parent.parent as RectTransform;

        //UI 객체를 정확히 손가락 위치에 둘 시 사용자가 보기 어려우기 때문에 touchFingerYOffset만큼 y값을 조정해줌(계산식은 직접 해보면 알 수 있음)
        panelRectTransform.anchoredPosition = ScreenPosition - new Vector2(parentRect.anchoredPosition.x + grandParentRect.anchoredPosition.x, -touchFingerYOffset);
    }
}
