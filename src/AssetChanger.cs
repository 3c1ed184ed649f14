/*
 * Cross-fades this object to a season's art whenever ScheduleManager raises a season change. Each
 * change runs one AlphaLerp coroutine, and onChange stays set until it ends. A tk2d sprite is
 * cloned so the clone can fade out over the original as the original, already switched, fades in.
 * Otherwise LerpMaterial holds the old texture in a second slot while a blend value is driven
 * down, and then materialOrigin is restored. SetSprite maps the season to slots 0 to 3 of the
 * arrays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetChanger : MonoBehaviour
{
    [Header("2DTK")]
    public tk2dSprite tk2DspriteOrigin;

    [Header("Texture")]
    public Material materialOrigin;
    public Material LerpMaterial;

    IEnumerator alphaLerpCoroutine;
    /// <summary>
    /// The clone made for a sprite fade; OnDisable also reads it so that it can destroy a clone
    /// left mid-fade.
    /// </summary>
    GameObject duplicateInstance;
    [HideInInspector]
    public bool onChange = false;
    /// <summary>
    /// Indexed by season: none 0, spring 1, summer 2, autumn 3. The four-element textureList
    /// follows the same order.
    /// </summary>
    public tk2dSpriteCollectionData[] tk2dSpriteCollectionDataList = new tk2dSpriteCollectionData[4];
    public Texture[] textureList = new Texture[4];

    private void Start()
    {
    }
    private void OnEnable()
    {
        ScheduleManager.seasonChangeEvent += OnSeasonChange;
    }
    private void OnDisable()
    {
        ScheduleManager.seasonChangeEvent -= OnSeasonChange;
        // Deactivation stops a running fade midway: its copy is released and later changes are
        // accepted again.
        onChange = false;
        if (duplicateInstance != null)
        {
            Destroy(duplicateInstance);
        }
    }
    /// <summary>
    /// The sprite path wins whenever tk2DspriteOrigin is set. Any season other than the four listed
    /// leaves the art unchanged.
    /// </summary>
    private void SetSprite(SeasonType season)
    {
        if (tk2DspriteOrigin != null)
        {
            if (season == SeasonType.none)
            {
                tk2DspriteOrigin.SetSprite(tk2dSpriteCollectionDataList[0], 0);
            }
            else if (season == SeasonType.spring)
            {
                tk2DspriteOrigin.SetSprite(tk2dSpriteCollectionDataList[1], 0);
            }
            else if (season == SeasonType.summer)
            {
                tk2DspriteOrigin.SetSprite(tk2dSpriteCollectionDataList[2], 0);
            }
            else if (season == SeasonType.autumn)
            {
                tk2DspriteOrigin.SetSprite(tk2dSpriteCollectionDataList[3], 0);
            }
        }
        else if (materialOrigin != null)
        {
            if (season == SeasonType.none)
            {
                GetComponent<MeshRenderer>().material.SetTexture("_MainTex", textureList[0]);
            }
            else if (season == SeasonType.spring)
            {
                GetComponent<MeshRenderer>().material.SetTexture("_MainTex", textureList[1]);
            }
            else if (season == SeasonType.summer)
            {
                GetComponent<MeshRenderer>().material.SetTexture("_MainTex", textureList[2]);
            }
            else if (season == SeasonType.autumn)
            {
                GetComponent<MeshRenderer>().material.SetTexture("_MainTex", textureList[3]);
            }
        }
    }
    public void OnSeasonChange(SeasonType season, float fadeTime)
    {
        ChangeSeasonSmooth(season, fadeTime);
    }
    public void ChangeSeasonSmooth(SeasonType season, float lerpTime)
    {
        // A change that arrives during a fade is dropped, not queued.
        if (!onChange)
        {
            alphaLerpCoroutine = AlphaLerp(season, lerpTime);
            StartCoroutine(alphaLerpCoroutine);
        }
    }
    IEnumerator AlphaLerp(SeasonType season, float lerpTime)
    {
        onChange = true;
        float elapsedTime = 0f;
        Color AlphaZero = new Color(1f, 1f, 1f, 0f);
        Color AlphaFull = new Color(1f, 1f, 1f, 1f);

        if (tk2DspriteOrigin != null)
        {
            duplicateInstance = Instantiate(gameObject, transform.position, transform.rotation);
            // Disabling the clone's copy of this component unsubscribes it, so the clone does not
            // start fades of its own.
            duplicateInstance.GetComponent<AssetChanger>().enabled = false;
            duplicateInstance.transform.SetParent(transform.parent);
            duplicateInstance.transform.localScale = transform.localScale;
            // The original takes the new sprite at zero alpha while the clone still shows the old
            // one.
            SetSprite(season);
            tk2DspriteOrigin.color = AlphaZero;
            tk2dSprite tk2DspriteCopy = duplicateInstance.GetComponent<tk2dSprite>();
            tk2DspriteCopy.color = AlphaFull;

            // With lerpTime 2 at 60 fps this runs about 120 frames. If lerpTime is 0, the loop is
            // skipped and the swap is instant.
            while (elapsedTime < lerpTime)
            {
                elapsedTime += Time.deltaTime;
                tk2DspriteOrigin.color = Color.Lerp(AlphaZero, AlphaFull, elapsedTime / lerpTime);
                tk2DspriteCopy.color = Color.Lerp(AlphaFull, AlphaZero, elapsedTime / lerpTime);
                yield return null;
            }

            // Sets exact full alpha in case the last step stopped short of 1.
            tk2DspriteOrigin.color = AlphaFull;

            Destroy(duplicateInstance);
        }
        else if (materialOrigin != null)
        {
            // The old texture is read before the material is swapped, because the swap replaces
            // it.
            Texture oldTex = GetComponent<MeshRenderer>().material.GetTexture("_MainTex");
            GetComponent<MeshRenderer>().material = LerpMaterial;
            SetSprite(season);
            GetComponent<MeshRenderer>().material.SetTexture("_MainTex2", oldTex);

            Material material = GetComponent<MeshRenderer>().material;

            while (elapsedTime < lerpTime)
            {
                elapsedTime += Time.deltaTime;
                // _Lerp runs from 1 down to 0. Mathf.Lerp clamps, so an overshoot on the last
                // frame stays at 0.
                material.SetFloat("_Lerp", Mathf.Lerp(1f, 0f, elapsedTime / lerpTime));
                yield return null;
            }
            GetComponent<MeshRenderer>().material = materialOrigin;
            // materialOrigin is restored and needs the new season's texture applied again.
            SetSprite(season);
        }
        onChange = false;
        yield return null;
    }
}
