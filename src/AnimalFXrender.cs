/*
 * Drives an animal's visual feedback: a highlight tint, the floating gauge and candy emoticon,
 * hiding in edit mode, and gold drop popups. Start gives the animal's sprites one shared material
 * instance, which HighLightAnimal and SetMetarialSingleColor change and OnDestroy frees.
 * Touch-mode and edit-mode events are subscribed only while the component is enabled. renderUI and
 * the reward methods reach their UI through the AnimalCommonObjectHolder passed to
 * SetAnimalCommonObjectHolder.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AnimalFXrender : MonoBehaviour {
    [HideInInspector]public AnimalCommonObjectHolder animalCommonObjectHolder;

    public Transform transform_fx_top;                  // 떠다니는 UI들의 3D 위치
    
    [HideInInspector] GameObject ui_gauge;
    Image gauge_red;
    Image gauge_green;
    Text gaugeText;

    AnimalEventMaker animalEventMaker;
    GameObject worldDropGO;                             // 월드 드롭 다운 프리팹

    [HideInInspector]public FaceRenderer faceRenderer;

    Material animalMaterial;
    AnimalStat animalStat;

    IEnumerator highLightAnimalCoroutine;

    void OnEnable() {
        InputManager.touchModeEvent += renderUI;
        EditModeUIController.EditModeEvent += OnEditModeEvent;
    }

    void OnDisable() {
        InputManager.touchModeEvent -= renderUI;
        EditModeUIController.EditModeEvent -= OnEditModeEvent;
    }

    void OnDestroy() {
        // Start creates the material with new Material, so it is not released with the object and
        // has to be destroyed here.
        Destroy(animalMaterial);
    }

    public void SetAnimalCommonObjectHolder(AnimalCommonObjectHolder commonObjectHolder) {
        animalCommonObjectHolder = commonObjectHolder;
        animalCommonObjectHolder.Init(this);
    }

    // Use this for initialization
    void Awake () {
        worldDropGO = Resources.Load("UI/WorldDrop") as GameObject;
        faceRenderer = GetComponent<FaceRenderer>();

        transform_fx_top.parent.gameObject.AddComponent<CameraBillboard>();

        animalEventMaker = GetComponent<AnimalEventMaker>();
        animalStat = GetComponent<AnimalStat>();
    }

    void Start() {
        // The true argument includes inactive children, so sprites that are hidden at Start still
        // get the shared material.
        SpriteRenderer[] spriteRenderers = transform.GetComponentsInChildren<SpriteRenderer>(true);

        animalMaterial = new Material(Shader.Find("Custom/Diffuse_ColorAdd"));

        foreach (SpriteRenderer renderer in spriteRenderers) {
            // Only sprites that already use the same shader are switched. Every one of them gets
            // the same instance, so one SetFloat call changes them all at once.
            if (renderer.sharedMaterial.shader.name == animalMaterial.shader.name) {
                renderer.material = animalMaterial;
            }
        }
    }

    public void HighLightAnimal(float time) {
        highLightAnimalCoroutine = HighLightAnimalColor(time);
        StartCoroutine(highLightAnimalCoroutine);
    }

    /// <summary>
    /// Ramps _ColorSTR from 0 up to 0.3 over the first third of the time and back down over the
    /// remaining two thirds. With highLightTime 3, the value is 0.15 at 0.5 s and again at 2 s.
    /// </summary>
    IEnumerator HighLightAnimalColor(float highLightTime) {
        float currentTime = 0;

        while (currentTime < highLightTime) {
            if (currentTime < highLightTime / 3) {
                animalMaterial.SetFloat("_ColorSTR", Mathf.Lerp(0, 0.3f, currentTime / (highLightTime / 3)));
            } else {
                animalMaterial.SetFloat("_ColorSTR", Mathf.Lerp(0.3f, 0, (currentTime - highLightTime / 3) / (highLightTime * 2 / 3)));
            }

            currentTime += Time.deltaTime;
            yield return null;
        }
    }

    void SetMetarialSingleColor(bool setSingleColor) {
        if (setSingleColor) {
            animalMaterial.SetFloat("_SingleColorSTR", 1);
        } else {
            animalMaterial.SetFloat("_SingleColorSTR", 0);
        }
    }

    void AnimalSetActive(bool on) {
        for (int i = 0; i < this.transform.childCount; i++) {
            this.transform.GetChild(i).gameObject.SetActive(on);
        }
    }

    public void UpdateFxPositon() {
        if (animalCommonObjectHolder != null) {
            animalCommonObjectHolder.UpdateFxPosition();
        }
    }

    /// <summary>
    /// The holder is used without a null check, so SetAnimalCommonObjectHolder must run before the
    /// first touch-mode event reaches this component.
    /// </summary>
    public void renderUI(TouchMode touchMode) {
        // 자식들 게이지를 그린다.
        animalCommonObjectHolder.animalGuageUI.RenderUI(touchMode);

        if (touchMode == TouchMode.candy) {
            // The candy emoticon opens only while the event is available and the animal is not a
            // teacher. Leaving candy mode closes it.
            if (animalEventMaker.IsEventEnable() && animalStat != null && animalStat.baseStat.animalInviteType != AnimalInviteType.teacher) {
                animalCommonObjectHolder.emoticonUI.open(Emoticon.activitiesCandy);
            }
        }else {
            animalCommonObjectHolder.emoticonUI.close(Emoticon.activitiesCandy);
        }
    }

    public void OnEditModeEvent(bool editMode) {
        // Hides every direct child while edit mode is on and shows them again when it ends.
        AnimalSetActive(!editMode);
    }

    public void RenderAnimalExpPoint(int point) {
        animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.animalExp, point);
    }

    public void renderPetReward(int num) {
        GameObject instantiateObject = Instantiate(worldDropGO, gameObject.transform.position, worldDropGO.transform.rotation);
        DropUI dropUI = instantiateObject.GetComponent<DropUI>();

        dropUI.renderReword(ResourceType.gold, num);
        // Each popup is a new WorldDrop instance at the animal's position, and it removes itself
        // after 3 seconds.
        Destroy(instantiateObject, 3);
    }
}
