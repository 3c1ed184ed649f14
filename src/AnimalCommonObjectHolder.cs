/*
 * Keeps references to one animal's UI and effect components, and spawns effect and floating-UI
 * prefabs as children of two anchors: UI_Top and UI_Bottom. Init must pass in the AnimalFXrender
 * before Start runs. Start hides the size triggers, the gauge and the touch tutorial, then calls
 * UpdateFxPosition, which reads that renderer. Prefabs are looked up by name in
 * ScriptableObjectGameObjectList assets, created at an anchor's position and reparented under it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimalCommonObjectHolder : MonoBehaviour
{
    public enum UI_position { top, bottom };

    public GameObject Trigger_L;
    public GameObject Trigger_M;
    public GameObject Trigger_S;


    public EmoticonUI emoticonUI;
    public WorldRewardUI worldRewardUI;
    public DropFoodUI dropFoodUI;
    public NamePlateUI namePlateUI;
    public TalkballoonUI talkBalloonUI;
    public AnimalGuageUI animalGuageUI;
    public PetTutorial petTutorial;
    public GameObject TouchTutorial;
    public AnimalEventTutorial animalEventTutorial;
    public SnackBalloonUI snackBalloonUI;
    public SelectedCircleUI selectedCircleUI;
    public GameObject gauge_UI_parent;
    public Image gauge_red;
    public Image gauge_green;
    public Text gauge_Text;


    /// <summary>
    /// Set only by Init and null until then, so UpdateFxPosition and RenderFx_top fail if they are
    /// called first.
    /// </summary>
    private AnimalFXrender animalFxrender;
    public Transform UI_Top;
    public Transform UI_Bottom;
    public ScriptableObjectGameObjectList animalFxList;
    public ScriptableObjectGameObjectList floatingUIList;


    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        Trigger_L.SetActive(false);
        Trigger_M.SetActive(false);
        Trigger_S.SetActive(false);

        gauge_UI_parent.SetActive(false);
        TouchTutorial.SetActive(false);

        UpdateFxPosition();
    }

    public void Init(AnimalFXrender animalFxRender)
    {
        animalFxrender = animalFxRender;

    }

    /// <summary>
    /// Moves only the top anchor onto the renderer's top effect point; UI_Bottom stays where it was
    /// placed.
    /// </summary>
    public void UpdateFxPosition()
    {
        UI_Top.position = animalFxrender.transform_fx_top.position;

    }

    public GameObject RenderFx_top(string fxName)
    {
        // The list is reached through the renderer's holder reference, not this object's
        // animalFxList field.
        GameObject fx = Instantiate(animalFxrender.animalCommonObjectHolder.animalFxList.get(fxName),
            UI_Top.position, Quaternion.identity);
        fx.transform.SetParent(UI_Top);

        return fx;
    }

    public GameObject Render_FloatingUI(AnimalCommonObjectHolder.UI_position ui_position, string fxName)
    {
        return Render_FloatingUI(ui_position, fxName, Vector3.zero);
    }

    public GameObject Render_FloatingUI(AnimalCommonObjectHolder.UI_position ui_position, string fxName, Vector3 offeset)
    {

        GameObject targetGO = floatingUIList.get(fxName);
        GameObject ui;
        if (ui_position == UI_position.top)
        {
            ui = Instantiate(targetGO, UI_Top.position, Quaternion.identity);
            ui.transform.SetParent(UI_Top);
        }
        else
        {
            ui = Instantiate(targetGO, UI_Bottom.position, Quaternion.identity);
            ui.transform.SetParent(UI_Bottom);
        }

        // After reparenting, the prefab's own local rotation and position are applied again, plus
        // the offset. For example, a prefab local position of (0,1,0) with offset (0,0.5,0) gives
        // (0,1.5,0) under the anchor.
        ui.transform.localRotation = targetGO.transform.localRotation;
        ui.transform.localPosition = targetGO.transform.localPosition + offeset;

        return ui;
    }

    public GameObject Render_FloatingUI(AnimalCommonObjectHolder.UI_position ui_position, string fxName, string textMessage)
    {
        // Spawns with no offset, then writes the message into the first Text found in the clone or
        // its children. If there is none, the UI is still returned and only a warning is logged.
        GameObject uiGO = Render_FloatingUI(ui_position, fxName);

        Text textUI = uiGO.GetComponentInChildren<Text>();
        if (textUI != null)
        {
            textUI.text = textMessage;
        }
        else
        {
            Debug.LogWarning("[Null에러] Render_FloatingUI->textUI: " + textUI);
        }


        return uiGO;
    }

}
