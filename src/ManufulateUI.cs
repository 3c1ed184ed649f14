/*
 * Edits the RectTransform of this object's parent. One handle drags it to the pointer, one turns
 * it around its position and one resizes it, while a slider scales it and a button destroys it.
 * Awake connects the three DragReceivers, the slider and the close button and computes the
 * expanded resolution. Start then measures the rotate handle's resting angle, so rotation is right
 * only after Start has run. The drag and press handlers convert pointer pixels to canvas units the
 * same way and ask fadeUI to wait and fade out again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ManufulateUI : MonoBehaviour
{
    public DragReceiver DragMoveReceiver;
    public DragReceiver DragRotateReceiver;
    public DragReceiver DragSizeReceiver;
    public Slider slider;
    public Button closeBtn;
    public FadeUI fadeUI;

    public float scaleMin = 0.1f;
    public float scaleMax = 5;

    /// <summary>
    /// The edited object is the parent, so this control moves, turns and scales with it.
    /// </summary>
    private RectTransform targetRectTrasfrom;
    private CanvasScaler scaler;
    private Camera mainCam;
    private Vector2 anchoredPositionOrigine;
    private float defaultAngle;
    private Vector2 expandedUIresolution;
    private float currentAngle;
    private Vector2 dragStartPosition;
   
    void Awake()
    {
        scaler = GetComponentInParent<CanvasScaler>();

        Canvas canvas = GetComponentInParent<Canvas>();
        mainCam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        if (canvas != null)
        {
            targetRectTrasfrom = transform.parent.transform as RectTransform;
        }
        anchoredPositionOrigine = targetRectTrasfrom.anchoredPosition;


        DragMoveReceiver.OnDragEvent = DragMove;

        DragRotateReceiver.OnDragEvent = DragRotate;
        DragSizeReceiver.OnDragEvent = DragSize;
      
        DragMoveReceiver.OnPointerDownEvent = PointerDown;



        // The listener is added first, so if 0.5 differs from the slider's current value, scale 1
        // is applied to the target during Awake.
        slider.onValueChanged.AddListener(onSliderValueChanged);
        slider.value = 0.5f;



        //해상도를 댑치면 가질 수 있는 해상도 값으로 바꾸어줌
        float currentScreenRate = (float)Screen.width / (float)Screen.height;
        float canvasScreenRate = scaler.referenceResolution.x / scaler.referenceResolution.y;
        if (currentScreenRate > canvasScreenRate)
        {
            expandedUIresolution.x = scaler.referenceResolution.y * currentScreenRate;
            expandedUIresolution.y = scaler.referenceResolution.y;
        }
        else
        {
            expandedUIresolution.x = scaler.referenceResolution.x;
            // Same aspect widening as DragDrapItem; for example, 1280x720 on a 2400x1080 screen
            // becomes about 1600x720.
            expandedUIresolution.y = scaler.referenceResolution.x / currentScreenRate;
        }

        closeBtn.onClick.AddListener(Close);
    }

    void Close()
    {
        // Destroying the parent also removes this control, which is its child.
        Destroy(targetRectTrasfrom.gameObject);
    }

    void Start()
    {
        // The rotate handle's world position goes through the same conversion as pointer pixels.
        Vector2 ScaledPosition = new Vector2(((DragRotateReceiver.transform.position.x * expandedUIresolution.x) / Screen.width),
                                            (DragRotateReceiver.transform.position.y * expandedUIresolution.y) / Screen.height);
        Vector2 ScreenPosition = new Vector2((ScaledPosition.x - scaler.referenceResolution.x / 2) / mainCam.rect.width + scaler.referenceResolution.x / 2,
                                     (ScaledPosition.y - scaler.referenceResolution.y / 2) / mainCam.rect.height + scaler.referenceResolution.y / 2);

        // The angle in degrees from the handle to the target's position; a handle straight to the
        // right of the target gives 180.
        defaultAngle = Mathf.Atan2(targetRectTrasfrom.anchoredPosition.y - ScreenPosition.y, targetRectTrasfrom.anchoredPosition.x - ScreenPosition.x) * 180 / Mathf.PI;

        fadeUI.WaitAndFadeOut(3.0f);
    }

    public void SetDefault()
    {
        // Centres the target in the expanded resolution, for example at (800,360) for 1600x720,
        // and clears scale and rotation; the size is left unchanged.
        targetRectTrasfrom.anchoredPosition = expandedUIresolution / 2;
        targetRectTrasfrom.localScale = Vector3.one;
        gameObject.transform.localScale = Vector3.one;
        targetRectTrasfrom.rotation = Quaternion.Euler(0, 0, 0);
    }

    public void PointerDown( PointerEventData data)
    {
        fadeUI.WaitAndFadeOut(2.0f);
    }

    public void DragMove(PointerEventData data)
    {
        Vector2 ScaledPosition = new Vector2(((data.position.x * expandedUIresolution.x) / Screen.width),
                                            (data.position.y * expandedUIresolution.y) / Screen.height);
        // The reference centre is added back to give an absolute canvas point, and the target's
        // position jumps straight to it with no grab offset.
        Vector2 ScreenPosition = new Vector2((ScaledPosition.x - scaler.referenceResolution.x / 2) / mainCam.rect.width + scaler.referenceResolution.x / 2,
                                     (ScaledPosition.y - scaler.referenceResolution.y / 2) / mainCam.rect.height + scaler.referenceResolution.y / 2);

        targetRectTrasfrom.anchoredPosition = ScreenPosition;

        fadeUI.WaitAndFadeOut(2.0f);
    }

    public void DragRotateBegin(PointerEventData data)
    {
        Vector2 ScaledPosition = new Vector2(((data.position.x * expandedUIresolution.x) / Screen.width),
                                            (data.position.y * expandedUIresolution.y) / Screen.height);
        Vector2 ScreenPosition = new Vector2((ScaledPosition.x - scaler.referenceResolution.x / 2) / mainCam.rect.width,
                                     (ScaledPosition.y - scaler.referenceResolution.y / 2) / mainCam.rect.height);
        dragStartPosition = targetRectTrasfrom.anchoredPosition - ScreenPosition;
    }

    public void DragRotate(PointerEventData data)
    {
        Vector2 ScaledPosition = new Vector2(((data.position.x * expandedUIresolution.x) / Screen.width),
                                            (data.position.y * expandedUIresolution.y) / Screen.height);
        Vector2 ScreenPosition = new Vector2((ScaledPosition.x - scaler.referenceResolution.x / 2) / mainCam.rect.width + scaler.referenceResolution.x / 2,
                                     (ScaledPosition.y - scaler.referenceResolution.y / 2) / mainCam.rect.height + scaler.referenceResolution.y / 2);
        // With the handle resting straight to the right (defaultAngle 180), dragging it straight
        // above gives -90 - 180 = -270, which is a 90 degree counter-clockwise turn that follows
        // the handle.
        float angle = Mathf.Atan2(targetRectTrasfrom.anchoredPosition.y - ScreenPosition.y, targetRectTrasfrom.anchoredPosition.x - ScreenPosition.x) * 180 / Mathf.PI;
        // Subtracts defaultAngle, stored in Start, so the handle at its resting place gives no turn.
        targetRectTrasfrom.rotation = Quaternion.Euler(0, 0, angle - defaultAngle);

        fadeUI.WaitAndFadeOut(2.0f);
    }

    public void DragSize(PointerEventData data)
    {
        Vector2 ScaledPosition = new Vector2(((data.position.x * expandedUIresolution.x) / Screen.width),
                                            (data.position.y * expandedUIresolution.y) / Screen.height);
        Vector2 ScreenPosition = new Vector2((ScaledPosition.x - scaler.referenceResolution.x / 2) / mainCam.rect.width + scaler.referenceResolution.x / 2,
                                     (ScaledPosition.y - scaler.referenceResolution.y / 2) / mainCam.rect.height + scaler.referenceResolution.y / 2);

        // The pointer's offset from the target is turned back by the target's z rotation, so
        // sizing follows the target's own axes even when it is rotated.
        Vector2 vec = ScreenPosition - targetRectTrasfrom.anchoredPosition;
        Vector2 relativePosition = (Vector2)(Quaternion.Euler(0, 0, -targetRectTrasfrom.localEulerAngles.z) * vec);
      
        // Width and height are twice those local offsets, each held at 20 or more, even when the
        // pointer crosses to the other side of the target.
        targetRectTrasfrom.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Max(relativePosition.x*2, 20));
        targetRectTrasfrom.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Max(relativePosition.y*2, 20));

        fadeUI.WaitAndFadeOut(2.0f);
    }

    /// <summary>
    /// Same two-piece mapping as FrameManufulateUI; with scaleMin 0.1, a value of 0.1 gives 0.28.
    /// Unlike the drag handlers, it does not call fadeUI.
    /// </summary>
    void onSliderValueChanged(float value)
    {
        float factor = 1.0f;
        if (value < 0.5)
        {
            factor = Mathf.Lerp(scaleMin, 1, value * 2);
        }
        else
        {
            factor = Mathf.Lerp(1, scaleMax, (value - 0.5f) * 2);
        }
        targetRectTrasfrom.localScale = Vector3.one * factor;

    }
		
}
