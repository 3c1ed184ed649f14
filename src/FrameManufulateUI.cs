/*
 * Lets the user pan and zoom a screenshot and resize the frame around it. Awake connects one
 * DragReceiver to the move handlers, another to the size handler and the slider to the zoom
 * handler. It also computes the expanded resolution that every handler uses to turn pointer pixels
 * into canvas units. Each interaction asks fadeUI to wait and fade out again, with a longer 3 s
 * wait at start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class FrameManufulateUI : MonoBehaviour
{
    public DragReceiver DragMoveReceiver;
    public DragReceiver DragSizeReceiver;
    public Slider slider;
 
    public float scaleMin = 0.1f;
    public float scaleMax = 5;
    public FadeUI fadeUI;

    public RectTransform baseScreenShotRectTrans;
    public RectTransform frameRectTrans;
  

    private CanvasScaler scaler;
    private Camera mainCam;
    private Vector2 anchoredPositionOrigine;
    private float defaultAngle;
    private Vector2 expandedUIresolution;
    private float currentAngle;
    /// <summary>
    /// Offset from the pointer to the screenshot's position at drag start, so DragMove keeps the
    /// grab point under the finger instead of snapping the screenshot's centre to it.
    /// </summary>
    private Vector2 dragStartPosition;
    private RectTransform thisObjectRect;

    void Awake()
    {
        scaler = GetComponentInParent<CanvasScaler>();

        Canvas canvas = GetComponentInParent<Canvas>();
        mainCam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        anchoredPositionOrigine = baseScreenShotRectTrans.anchoredPosition;


        DragMoveReceiver.OnDragEvent = DragMove;
        DragMoveReceiver.OnBeginDragEvent = DragMoveBegin;

        DragSizeReceiver.OnDragEvent = DragSize;
      
        DragMoveReceiver.OnPointerDownEvent = PointerDown;



        // The listener is added before the value is set, so if 0.5 differs from the slider's
        // current value, onSliderValueChanged runs and applies scale 1.
        slider.onValueChanged.AddListener(onSliderValueChanged);
        slider.value = 0.5f;



        //해상도를 댑치면 가질 수 있는 해상도 값으로 바꾸어줌
        float currentScreenRate = (float)Screen.width / (float)Screen.height;
        float canvasScreenRate = scaler.referenceResolution.x / scaler.referenceResolution.y;
        // Matches the screen's aspect; for example, a 720x1280 reference on a 1080x2400 screen
        // (0.45 < 0.5625) becomes 720x1600.
        if (currentScreenRate > canvasScreenRate)
        {
            expandedUIresolution.x = scaler.referenceResolution.y * currentScreenRate;
            expandedUIresolution.y = scaler.referenceResolution.y;
        }
        else
        {
            expandedUIresolution.x = scaler.referenceResolution.x;
            expandedUIresolution.y = scaler.referenceResolution.x / currentScreenRate;
        }

        thisObjectRect = gameObject.transform as RectTransform;
    }

    void Start()
    {
        // The first fade waits 3 s so the controls are seen when the UI opens; later touches use 2
        // s.
        fadeUI.WaitAndFadeOut(3.0f);
    }

    public void PointerDown(PointerEventData data)
    {
        fadeUI.WaitAndFadeOut(2.0f);
    }

    //초기 값으로 되돌림
    public void SetDefault()
    {
        // Resets the screenshot's pan and zoom and this object's scale; the frame size and the
        // slider's position are left as they are.
        baseScreenShotRectTrans.anchoredPosition = Vector2.zero;
        baseScreenShotRectTrans.localScale = Vector3.one;
        gameObject.transform.localScale = Vector3.one;
        
    }
    
    public void DragMoveBegin(PointerEventData data)
    {
        Vector2 ScaledPosition = new Vector2(((data.position.x * expandedUIresolution.x) / Screen.width),
                                            (data.position.y * expandedUIresolution.y) / Screen.height);
        // The reference centre is not added back, so this point is relative to the centre; that
        // constant cancels out because DragMove uses the same formula.
        Vector2 ScreenPosition = new Vector2((ScaledPosition.x - scaler.referenceResolution.x / 2) / mainCam.rect.width,
                                     (ScaledPosition.y - scaler.referenceResolution.y / 2) / mainCam.rect.height);
        dragStartPosition = baseScreenShotRectTrans.anchoredPosition - ScreenPosition;
    }

    public void DragMove(PointerEventData data)
    {
        Vector2 ScaledPosition = new Vector2(((data.position.x * expandedUIresolution.x) / Screen.width),
                                            (data.position.y * expandedUIresolution.y) / Screen.height);
        Vector2 ScreenPosition = new Vector2((ScaledPosition.x - scaler.referenceResolution.x / 2) / mainCam.rect.width,
                                     (ScaledPosition.y - scaler.referenceResolution.y / 2) / mainCam.rect.height);


        Debug.Log("data.position" + data.position.ToString());
        Debug.Log("ScaledPosition" + ScaledPosition.ToString());
        Debug.Log("anchoredPosition" + ScreenPosition.ToString());

        // For example, a screenshot at (100,0) grabbed at (40,0) stores (60,0); moving the pointer
        // to (90,0) puts the screenshot at (150,0), keeping the 60 gap.
        baseScreenShotRectTrans.anchoredPosition = dragStartPosition + ScreenPosition;

        fadeUI.WaitAndFadeOut(2.0f);
    }
    

    public void DragSize(PointerEventData data)
    {
        Vector2 ScaledPosition = new Vector2(((data.position.x * expandedUIresolution.x) / Screen.width),
                                                (data.position.y * expandedUIresolution.y) / Screen.height);
        // The screen's centre lies at half the expanded resolution, which ScaledPosition is in.
        Vector2 ScreenPosition = new Vector2((ScaledPosition.x - expandedUIresolution.x / 2) / mainCam.rect.width,
                                     (ScaledPosition.y - expandedUIresolution.y / 2) / mainCam.rect.height);
        
      
        // Frame width and height are twice the pointer's distance from the screen centre, each
        // held at 100 or more, which also covers pointers left of or below the centre.
        frameRectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Max (ScreenPosition.x*2, 100));
        frameRectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Max(ScreenPosition.y*2, 100));

        fadeUI.WaitAndFadeOut(2.0f);
    }
 
    void onSliderValueChanged(float value)
    {
        float factor = 1.0f;
        // The slider maps in two pieces, 0 to 0.5 onto scaleMin to 1 and 0.5 to 1 onto 1 to
        // scaleMax; with the defaults, 0.25 gives 0.55 and 0.75 gives 3.
        if (value < 0.5)
        {
            factor = Mathf.Lerp(scaleMin, 1, value * 2);
        }
        else
        {
            factor = Mathf.Lerp(1, scaleMax, (value - 0.5f) * 2);
        }
        // A uniform scale on the screenshot only; DragSize sizes the frame separately.
        baseScreenShotRectTrans.localScale = Vector3.one * factor;




        fadeUI.WaitAndFadeOut(2.0f);
    }
		
}
