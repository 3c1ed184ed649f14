/*
 * Shows reward pickups as UI icons that appear at the screen spot of a world position and then fly
 * along a fixed path of transforms. InstanceRewardObject clones a hidden template under
 * RewardDropUI and converts the world point to canvas coordinates. The Render methods fill in
 * sprite and amount and start PathAnimationCoroutine, which waits out the delay, reveals and
 * animates the icon, then moves it and enables its DestroyObject. One instance is kept in the
 * static instance field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardDropUIController : MonoBehaviour {

    /// <summary>
    /// The first Awake claims instance; a later duplicate destroys only its own component, not its
    /// GameObject.
    /// </summary>
    public static RewardDropUIController instance;
    public GameObject RewardDropUI;
    public GameObject rewardObjectSample;

    public ScriptableObjectSpriteList itemSpriteList;
    public ScriptableObjectSpriteList resourceSpriteList;
    public ScriptableObjectSpriteList envObjectSpriteList;

    [Header("DestPositions")]
    public Transform[] FoodPath;
    public Transform[] GoldPath;
    public Transform[] PopularityPath;
    public Vector2 foodDestPosition = new Vector2(0, 0);
    public ParticleSystem TouchParticle;

    CanvasScaler scaler;
    Camera mainCam;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
        }
        // The CanvasScaler above RewardDropUI supplies the reference resolution used by the
        // screen-position conversion.
        scaler = RewardDropUI.GetComponentInParent<CanvasScaler>();
    }

    // Use this for initialization
    void Start () {
        mainCam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        // The template stays hidden with DestroyObject disabled, so it survives, and every clone
        // starts with DestroyObject off until its flight begins.
        rewardObjectSample.SetActive(false);
        rewardObjectSample.GetComponent<DestroyObject>().enabled = false;
    }

    public void Close()
    {
        RewardDropUI.SetActive(false);
    }

    /// <summary>
    /// Timeline for one icon: delayTime seconds hidden, then shown with its animator for 0.6
    /// seconds, then a 1-second easeInQuad move along path; DestroyObject is enabled as the move
    /// starts.
    /// </summary>
    public IEnumerator PathAnimationCoroutine(GameObject rewardGO, Transform[] path, float delayTime) {
        yield return new WaitForSeconds( delayTime );
        SoundManager.instance.PlayFx("fx_harvest");
        rewardGO.SetActive(true);
        rewardGO.GetComponentInChildren<Animator>().enabled = true;
        yield return new WaitForSeconds(0.6f);
        SoundManager.instance.PlayFx("fx_moveToInvent");
        rewardGO.MoveTo(path, 1f, 0f, EaseType.easeInQuad);
        rewardGO.GetComponent<DestroyObject>().enabled = true;
        rewardGO.GetComponentInChildren<ParticleSystem>().Play();
    }

    public GameObject InstanceRewardObject(Vector3 WorldPosition) {
        GameObject rewardGO = Instantiate(rewardObjectSample, rewardObjectSample.transform.position, rewardObjectSample.transform.rotation);
        rewardGO.transform.SetParent(RewardDropUI.transform);
        // SetParent keeps world scale by default, so the template's local scale is copied back
        // onto the clone.
        rewardGO.GetComponent<RectTransform>().localScale = rewardObjectSample.GetComponent<RectTransform>().localScale;
        rewardGO.SetActive(false);
        rewardGO.GetComponentInChildren<Animator>().enabled = false;
        // Camera.main does the projection, while mainCam supplies the viewport rect used in the
        // conversion.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(WorldPosition);
        rewardGO.GetComponent<RectTransform>().anchoredPosition = ScreenPositionToScaledLetterBoxScreenPosition(screenPos);

        return rewardGO;
    }

    public void RenderItemDrop (string key, int num, Vector3 WorldPosition, float delayTime , float size ) {
        SoundManager.instance.PlayFx("fx_harvest");
        RewardDropUI.SetActive(true);
        var rewardGO = InstanceRewardObject( WorldPosition );
        rewardGO.GetComponentInChildren<Image>().sprite = itemSpriteList.get(key);
        rewardGO.GetComponentInChildren<Text>().text = "x" + num.ToString();
        // Only item drops take a size factor; env-object and resource drops keep the template
        // scale, and both item and env-object drops fly along FoodPath.
        rewardGO.transform.localScale = Vector3.one * (size);
        IEnumerator cop = PathAnimationCoroutine(rewardGO, FoodPath, delayTime);
        StartCoroutine(cop);
    }

    public void RenderEnvObjectDrop (string key, int num, Vector3 WorldPosition, float delayTime ) {
        SoundManager.instance.PlayFx("fx_harvest");
        RewardDropUI.SetActive(true);
        var rewardGO = InstanceRewardObject(WorldPosition);
        rewardGO.GetComponentInChildren<Image>().sprite = envObjectSpriteList.get(key);
        rewardGO.GetComponentInChildren<Text>().text = "x" + num.ToString();
        IEnumerator cop = PathAnimationCoroutine(rewardGO, FoodPath, delayTime);
        StartCoroutine(cop);
    }


    /// <summary>
    /// The amount is credited to the account as soon as the icon is spawned, not when it lands.
    /// Only gold uses GoldPath; every other type flies along PopularityPath, and types other than
    /// gold, userExp and gem are shown without being credited.
    /// </summary>
    public void RenderResourceDrop (ResourceType resourceType, int rewardAmount, Vector3 WorldPosition, float delayTime ) {
        RewardDropUI.SetActive(true);
        var rewardGO = InstanceRewardObject(WorldPosition);
        rewardGO.GetComponentInChildren<Image>().sprite = resourceSpriteList.get(resourceType.ToString());
        rewardGO.GetComponentInChildren<Text>().text = rewardAmount.ToString();

        Transform[] path;
        if ( resourceType == ResourceType.gold ) {
            ResourceManager.instance.addMoney(rewardAmount);
            path = GoldPath;
        }
        else if ( resourceType == ResourceType.userExp ) {
            ResourceManager.instance.AddAccountExp(rewardAmount);
            path = PopularityPath;
        } 
        else if ( resourceType == ResourceType.gem ) {
            ResourceManager.instance.AddGem( rewardAmount );
            path = PopularityPath;
        }
        else {
            path = PopularityPath;
        }
        IEnumerator cop = PathAnimationCoroutine(rewardGO, path, delayTime);
        StartCoroutine(cop);
    }

    //converter
    Vector2 ScreenPositionToScaledLetterBoxScreenPosition ( Vector2 screenPosition ) {
        // Screen pixels are first scaled to the reference resolution, then pushed away from its
        // centre by the inverse of the camera's viewport size. With reference 720 by 1280 on a
        // 1440 by 2560 screen, pixel x 1440 becomes 720; with a viewport width of 0.8 it becomes
        // (720 - 360) / 0.8 + 360 = 810, while a centred point stays centred.
        Vector2 convertPosition = new Vector2( screenPosition.x *scaler.referenceResolution.x / Screen.width, screenPosition.y * scaler.referenceResolution.y / Screen.height ) ;
        Vector2 newPosition = new Vector2( (convertPosition.x - scaler.referenceResolution.x/2) / mainCam.rect.width + scaler.referenceResolution.x/2, ( convertPosition.y - scaler.referenceResolution.y/2 ) / mainCam.rect.height + scaler.referenceResolution.y/2 );
        return newPosition;
    }
}
