/*
 * Handles touch and drag on an object's collider: at Start it classifies the parent as an animal
 * or as an environment object by kind, then turns its colliders on or off whenever InputManager
 * changes touch mode. A press records time and screen position and sends OnTouch upward; dragging
 * far enough after a short hold enters drag mode and moves the parent along the ground layer. The
 * static OnDrag event tells every enabled instance when a drag starts or stops, so the others
 * refuse new drags meanwhile. Release sends OnHoldDown, and DragDrop_Yes or DragDrop_No finishes
 * the drag by keeping or restoring the position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CommonTouchInput : MonoBehaviour
{
    /// <summary>
    /// Static, so one broadcast reaches every subscribed instance, including the sender.
    /// </summary>
    public static event System.Action<bool> OnDrag;
    float time;
    /// <summary>
    /// Seconds a press must last before the lock panel opens or a drag can start.
    /// </summary>
    float holdDonwUIShowTime = 0.2f;
    /// <summary>
    /// Screen pixels the pointer must move from the first touch to start a drag.
    /// </summary>
    float dragThreshholdDistance = 50f;
    GameObject parentObject;
    float pressedTime;
    float elasedTime;
    Vector3 originalPosition;

    Vector3 firstTouchPosition;
    [HideInInspector]
    public bool OnOtherObjectDrag;
    [HideInInspector]
    public bool lockDrag;
    [HideInInspector]
    public bool longTouchMode;
    [HideInInspector]
    public bool holdDownMode;
    [HideInInspector]
    public bool isHoldDownUIopened;
    [HideInInspector]
    public bool isDragMode;

    MeshCollider meshCollider;
    BoxCollider boxCollider;
    AnimalController animalController;

    enum CollisionActionType
    {
        animal,
        envObject_harvest,
        envObject_landscape,
        envObjcet_functional,
        etc
    };
    /// <summary>
    /// Stays etc for an EnvObject with no data or an objType not listed.
    /// </summary>
    CollisionActionType myType = CollisionActionType.etc;

    void Awake()
    {
        parentObject = transform.parent.gameObject;
    }

    // Use this for initialization
    void Start()
    {
        // A MeshCollider wins; a BoxCollider is used only when there is none.
        if (GetComponent<MeshCollider>())
        {
            meshCollider = GetComponent<MeshCollider>();
        }
        else if (GetComponent<BoxCollider>())
        {
            boxCollider = GetComponent<BoxCollider>();
        }

        EnvObject env = GetComponentInParent<EnvObject>();
        if (env != null)
        {
            if (env.data == null)
            {
                myType = CollisionActionType.etc;
                // Returns before UpdateCollision, so these colliders keep their authored state.
                return;
            }
            else
            {
                if (env.data.objType == EnvObjType.harvest)
                    myType = CollisionActionType.envObject_harvest;
                else if (env.data.objType == EnvObjType.landscape)
                    myType = CollisionActionType.envObject_landscape;
                else if (env.data.objType == EnvObjType.functional)
                    myType = CollisionActionType.envObjcet_functional;
            }
        }
        else
        {
            myType = CollisionActionType.animal;
            // Only the animal type gets an animalController; OnMouseDrag reads it only for that
            // type.
            animalController = GetComponentInParent<AnimalController>();
        }
        UpdateCollision(TouchMode.normal);
        
    }

    private void OnEnable()
    {
        OnDrag += SetLockDrag;
        InputManager.touchModeEvent += UpdateCollision;
    }

    private void OnDisable()
    {
        OnDrag -= SetLockDrag;
        InputManager.touchModeEvent -= UpdateCollision;
    }

    public void UpdateCollision(TouchMode touchMode)
    {
        if (touchMode == TouchMode.normal)
        {
            if (myType == CollisionActionType.animal || myType == CollisionActionType.envObject_harvest || myType == CollisionActionType.envObjcet_functional)
            {
                SetCollision(true);
            }
            else
            {
                SetCollision(false);
            }
        }
        else if(touchMode == TouchMode.pet || touchMode == TouchMode.eat || touchMode == TouchMode.candy )
        {
            if (myType == CollisionActionType.animal)
            {
                SetCollision(true);
            }
            else
            {
                SetCollision(false);
            }
        }
        else if(touchMode == TouchMode.edit)
        {
            // Animal and etc colliders keep their previous state in edit mode; modes not listed
            // change nothing.
            if (myType == CollisionActionType.envObject_harvest || myType == CollisionActionType.envObject_landscape || myType == CollisionActionType.envObjcet_functional)
            {
                SetCollision(true);
            }
        }
    }

    void SetCollision(bool setActive)
    {
        if (meshCollider != null)
        {
            meshCollider.enabled = setActive;
        }
        if (boxCollider != null)
        {
            boxCollider.enabled = setActive;
        }
    }

    void SetLockDrag(bool lockMode)
    {
        OnOtherObjectDrag = lockMode;
    }

    void OnMouseDown()
    {
        if (!IsPointerOverUIObject())
        {
            // Ignored while this object drags or while another drag is broadcast.
            if (!isDragMode && !OnOtherObjectDrag)
            {
                firstTouchPosition = Input.mousePosition;
                pressedTime = Time.time;
                holdDownMode = true;
                longTouchMode = false;
                // etc objects record the press but send no OnTouch.
                if (myType != CollisionActionType.etc) SendMessageUpwards("OnTouch");
            }
        }
    }

    bool IsPointerOverUIObject()
    {
        // Any hit from any EventSystem raycaster under the pointer counts as UI.
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    void OnMouseUp()
    {
        HoldDownUIController.instance.ClosePanel();
        isHoldDownUIopened = false;
        holdDownMode = false;
        // isDragMode is not cleared here; it stays true until StopDrag runs.
        if (isDragMode)
        {
            if (myType != CollisionActionType.etc) SendMessageUpwards("OnHoldDown");
        }
    }

    void Update()
    {
        // elasedTime is refreshed only while the press is held, and OnMouseDrag reads it.
        if (holdDownMode)
        {
            if (lockDrag)
            {
                elasedTime = Time.time - pressedTime;
                if (elasedTime >= holdDonwUIShowTime)
                {
                    // Opens the lock panel once per press at the first touch point, starting with
                    // an empty fill.
                    if (!isHoldDownUIopened)
                    {
                        HoldDownUIController.instance.openLockMode(firstTouchPosition);
                        isHoldDownUIopened = true;
                        HoldDownUIController.instance.setCircleFillamount(0f);
                    }
                    else return;
                }
                return;
            }
            else
            {
                elasedTime = Time.time - pressedTime;
            }
        }
    }

    void OnMouseDrag()
    {
        // Dragging works only in normal or edit mode and not over UI.
        if ((InputManager.touchMode == TouchMode.normal || InputManager.touchMode == TouchMode.edit) && !EventSystem.current.IsPointerOverGameObject())
        {
            // Harvest objects move only in edit mode; animals stay put while their controller runs
            // a sequence.
            if (InputManager.touchMode == TouchMode.normal && myType == CollisionActionType.envObject_harvest) return;
            if (myType == CollisionActionType.animal && animalController.OnGoingSequence) return;
            RaycastHit hit;
            int mask = LayerMask.GetMask("ground");
            if (!isDragMode && !lockDrag && !OnOtherObjectDrag && !longTouchMode)
            {
                // Both conditions are needed, e.g. a press held 0.3 s and moved 60 pixels starts a
                // drag, while one moved 40 pixels does not.
                if (elasedTime >= holdDonwUIShowTime && Vector3.Distance(firstTouchPosition, Input.mousePosition) > dragThreshholdDistance)
                {
                    HoldDownUIController.instance.ClosePanel();
                    isHoldDownUIopened = false;
                    holdDownMode = false;
                    isDragMode = true;
                    StartDrag();
                }
            }
            else if (isDragMode)
            {
                // Casts up to 100 units against the ground layer; a miss leaves the parent where
                // it was.
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100, mask))
                {
                    parentObject.transform.position = hit.point;

                    DragDropUIController.instance.setPosition(Input.mousePosition);
                }
            }
        }
    }

    void StartHoldDown()
    {
    }

    void StartDrag()
    {
        // Broadcasts first; this instance is subscribed too, so its OnOtherObjectDrag also turns
        // true, and isDragMode keeps the move branch reachable.
        if (OnDrag != null)
        {
            OnDrag(true);
        }
        // Saved so DragDrop_No and ReturnToOriginPosition can put the parent back.
        originalPosition = parentObject.transform.localPosition;
        SendMessageUpwards("OnHoldUp");

        SendMessageUpwards("OnStartDrag");
    }

    /// <summary>
    /// Opens yes/no buttons with the caller's actions; unlike the drag path it sets neither
    /// isDragMode nor sends OnStartDrag.
    /// </summary>
    public void StartDrag(UnityEngine.Events.UnityAction yesEvent, UnityEngine.Events.UnityAction noEvent)
    {
        if (OnDrag != null)
        {
            OnDrag(true);
        }
        DragDropUIController.instance.OpenYesNoBtn(yesEvent, noEvent);
        originalPosition = parentObject.transform.localPosition;
        SendMessageUpwards("OnHoldUp");
    }

    public void StopDrag()
    {
        isDragMode = false;
        // Clears OnOtherObjectDrag on every subscribed instance.
        if (OnDrag != null) OnDrag(false);
    }

    void DragDrop_Yes()
    {
        SendMessageUpwards("OnHoldDown");
        StopDrag();
    }

    void DragDrop_No()
    {
        parentObject.transform.localPosition = originalPosition;
        // Restores first, then sends OnHoldDown to the parent's components only.
        parentObject.SendMessage("OnHoldDown");
        StopDrag();
    }

    public void ReturnToOriginPosition()
    {
        parentObject.transform.localPosition = originalPosition;
    }
}
