using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared floating parts of a placed environment object (the "BG/envObjCommonPrefab" child): the
/// harvest-ready effect, reward pop-ups, a harvest timer and effects at the top and bottom anchors.
/// </summary>
public class EnvObjectCommonObjectHolder : MonoBehaviour
{
    public GameObject harvestReadyFx;
    public WorldRewardUI worldRewardUI;

    public Transform UI_Top;
    public Transform UI_Bottom;
    public ScriptableObjectGameObjectList envFxList;

    [Header("HarvestTimeUI")]
    public GameObject harvestTimeUI;
    public Image harvestTimeGauge;
    public Text harvestTimeText;

    IEnumerator harvestTimeCoroutine;

    void Awake()
    {
        harvestTimeUI.SetActive(false);
        harvestReadyFx.SetActive(false);
    }

    /// <summary>Top anchor at the object's top, bottom anchor (and ready effect) at the first harvest spot.</summary>
    public void UpdateFxPosition(Vector3 uiPosition, Vector3 harvestPosition)
    {
        UI_Top.position = uiPosition;
        UI_Bottom.position = harvestPosition;
        harvestReadyFx.transform.position = harvestPosition;
    }

    public GameObject RenderFx_bottom(string fxName)
    {
        GameObject fx = Instantiate(envFxList.get(fxName), UI_Bottom.position, Quaternion.identity) as GameObject;
        fx.transform.SetParent(UI_Bottom);
        return fx;
    }

    /// <summary>Shows the time left to the next harvest for the given seconds.</summary>
    public void OpenHavestTimeUI(float showTime)
    {
        if (harvestTimeCoroutine != null)
        {
            StopCoroutine(harvestTimeCoroutine);
        }
        // Looked up here: the holder is parented under its object only after it is instantiated.
        harvestTimeCoroutine = HarvestTimeUISequence(GetComponentInParent<EnvObject>(), showTime);
        StartCoroutine(harvestTimeCoroutine);
    }

    IEnumerator HarvestTimeUISequence(EnvObject envObject, float showTime)
    {
        harvestTimeUI.SetActive(true);
        float elapsedTime = 0f;
        while (elapsedTime < showTime)
        {
            harvestTimeGauge.fillAmount = envObject.GetHavestGaugeFillAmount();
            harvestTimeText.text = TimeHelper.SecondToColonMM_SS(Mathf.CeilToInt(Mathf.Max(0f, envObject.GetHarvestRemainTime())));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        harvestTimeUI.SetActive(false);
    }
}
