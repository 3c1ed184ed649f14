/*
 * This component is a placed world object, driven by its data record. Food-type objects build up
 * harvests over time and pay them out when tapped, functional ones open a UI, and any other type
 * does nothing on touch. InitData must run before Start, because Start reads data to cache
 * collider bounds and collect the harvest child objects. Start then either restarts the harvest
 * clock or catches up on offline time, and launches a one-second loop that adds a harvest each
 * time an interval fills. currentHarvestNum, productProcessedTime, lastHarvestTime and currentTime
 * are shared state: the tick loop, the catch-up, AddFood, HarvestFood and ResetHarvestTime all
 * change them. Level raises both the harvest cap and the gold paid per harvest, and it is bought
 * with gems through the level-up popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class EnvObject : MonoBehaviour
{
    [HideInInspector]
    public ScInt level = 1;
    public EnvObjData data;
    public Transform harvestParent;
    public GameObject despawnFxPrefab;
    private Animator animator;
    /// <summary>
    /// A default value here tells Start that no harvest time was assigned before it ran. The
    /// catch-up moves it forward by one interval per counted harvest, and AddFood and HarvestFood
    /// set it to currentTime.
    /// </summary>
    public DateTime lastHarvestTime;
    public ScInt currentHarvestNum = 0;

    /// <summary>
    /// A clock that moves forward one second per tick of CheckHarvestTime. It is set back to
    /// DateTime.Now in Start, on resume and in ResetHarvestTime.
    /// </summary>
    private DateTime currentTime;
    /// <summary>
    /// Seconds of progress toward the next harvest, measured against
    /// GetNextHarvestInterval(currentHarvestNum).
    /// </summary>
    public float productProcessedTime;


    /// <summary>
    /// /FOOD 생산 코루틴
    /// </summary>
    private IEnumerator CheckHarvestTimeCoroutine;

    /// <summary>
    /// The first MAX_VISIBLE_HARVEST_NUM children of harvestParent, one shown per harvest.
    /// </summary>
    public GameObject[] HarvestObjects;

    /// <summary>
    /// Raised with the food key after each harvest that is not a gem harvest.
    /// </summary>
    public static event Action<string> HarvestFoodEvent;

    /// <summary>
    /// Both factors are zero, so every interval equals data.harvestTime whatever the harvest count.
    /// </summary>
    private static ScFloat ADD_TIME_PER_HARVESTNUM = 0;
    private static ScFloat MUL_TIME_NUM_PER_HARVESTNUM = 0;

    private static ScFloat GOLD_EXP_PER_LEVEL = 1.07f;
    private static ScInt GEM_AMOUNT_PER_LEVEL = 10;
    private static ScInt HARVEST_NUM_MIN = 3;
    /// <summary>
    /// harvestParent needs at least this many children, or Start's GetChild fails.
    /// </summary>
    private static ScInt MAX_VISIBLE_HARVEST_NUM = 5;

    /// <summary>
    /// UIposition is the top corner of the collider bounds and centerPosition their centre. Both
    /// stay zero when no collider is found.
    /// </summary>
    Vector3 UIposition = Vector3.zero;
    Vector3 centerPosition = Vector3.zero;

    void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        // Calling the iterator method only creates the enumerator. Nothing in it runs until Start
        // passes it to StartCoroutine.
        CheckHarvestTimeCoroutine = CheckHarvestTime();
    }

    void OnEnable()
    {
        // The object subscribes while enabled and unsubscribes when disabled, so the static event
        // never calls a disabled object. Each month-change fade fills food objects to their cap.
        ScreenEffectManager.monthChangeFadeInStartEvent += MakeFullHarvest;
    }

    void OnDisable()
    {
        ScreenEffectManager.monthChangeFadeInStartEvent -= MakeFullHarvest;
    }




    /// <summary>
    /// //초기화
    /// </summary>


    public void InitData(string objname)
    {
        data = GameDataManager.Instance.gameData.envObjectTable[objname];
        if (data == null)
        {
            Debug.LogError("EnvObject Data가 널입니다. " + objname);
        }

        // Every object starts again at level 1 here.
        level = 1;

    }


    EnvObjectCommonObjectHolder envObjectCommonObjectHolder;

    void Start()
    {
        // A MeshCollider is preferred over a BoxCollider. Only the first collider found among the
        // children supplies the bounds.
        if (GetComponentInChildren<MeshCollider>())
        {
            MeshCollider collider = GetComponentInChildren<MeshCollider>();
            UIposition = collider.bounds.max;
            centerPosition = collider.bounds.center;
        }
        else if (GetComponentInChildren<BoxCollider>())
        {
            BoxCollider collider = GetComponentInChildren<BoxCollider>();
            UIposition = collider.bounds.max;
            centerPosition = collider.bounds.center;
        }
        else
        {
            Debug.LogError("EnvOBject에 Collider가 없습니다." + data.key);
        }

        if (data.objType == EnvObjType.FOOD)
        {
            // HarvestObjects is built only for food objects, and the harvest methods assume it
            // exists.
            HarvestObjects = new GameObject[MAX_VISIBLE_HARVEST_NUM];
            for (int i = 0; i < MAX_VISIBLE_HARVEST_NUM; i++)
            {
                HarvestObjects[i] = harvestParent.GetChild(i).gameObject;
                HarvestObjects[i].SetActive(false);
            }


            envObjectCommonObjectHolder = GetComponentInChildren<EnvObjectCommonObjectHolder>();

            if (envObjectCommonObjectHolder != null)
            {
                envObjectCommonObjectHolder.UpdateFxPosition(UIposition, HarvestObjects[0].transform.position);
            }



            // This is set before the branch because CheckTimeElapsed measures from currentTime.
            currentTime = DateTime.Now;


            if (lastHarvestTime == default(DateTime))
            {
                ResetHarvestTime();
            }
            else
            {
                CheckTimeElapsed();
            }


            // The tick loop runs for as long as the object lives.
            StartCoroutine(CheckHarvestTimeCoroutine);





        }

    }





    /// <summary>
    /// 게임을 다시 시작할 때 얼마나 시간이 흘렀는지 체크 
    /// </summary>
    public void CheckTimeElapsed()
    {
        // Offline catch-up: the progress is the time since the last harvest moment, which already
        // holds the ticks counted before (so they are not added again; the larger of the two is
        // kept), then converted into whole harvests while the level cap allows; each harvest moves
        // that moment on by its interval, so a later resume does not count it again.
        productProcessedTime = Mathf.Max(productProcessedTime, (float)(currentTime - lastHarvestTime).TotalSeconds); //수확 생산후 즈음 지난 시간

        // Example with harvestTime 60, 130 s of progress and a level-1 cap of 3. 130-60 > 0 gives
        // count 1 with 70 s left, and 70-60 > 0 gives count 2 with 10 s left. 10-60 fails, so the
        // loop stops. The test is strict, so an exact 60 s waits for the tick loop.
        while (productProcessedTime - GetNextHarvestInterval(currentHarvestNum) > 0 && currentHarvestNum < GetMaxHarvestNum(level))
        {
            currentHarvestNum++;
            productProcessedTime -= GetNextHarvestInterval(currentHarvestNum);
            lastHarvestTime = lastHarvestTime.AddSeconds(GetNextHarvestInterval(currentHarvestNum));
        }

        // Keeps the count within the cap even if it was above it on entry.
        currentHarvestNum = Mathf.Min(currentHarvestNum, GetMaxHarvestNum(level));
        SetHarvestObjects();
        IsMaxHarvestNum();
        CheckMaxVisibleNumAndPlayFX();
    }

    /// <summary>
    /// Admin모드에서만 사용할 용도
    /// </summary>
    public void Admin_CheckTimeElapsed(float timeSpan)
    {
        // One interval is taken off before the loop, so the span must exceed it to count at all.
        // With harvestTime 60, 150 s goes to 90 (count 1), then 30 (count 2), then -30 (stop). The
        // clock fields are left untouched.
        timeSpan -= GetNextHarvestInterval(currentHarvestNum);

        while (timeSpan > 0 && currentHarvestNum < GetMaxHarvestNum(level))
        {
            currentHarvestNum++;
            timeSpan -= GetNextHarvestInterval(currentHarvestNum);
        }

        currentHarvestNum = Mathf.Min(currentHarvestNum, GetMaxHarvestNum(level));
        SetHarvestObjects();
        IsMaxHarvestNum();
        CheckMaxVisibleNumAndPlayFX();
    }



    public void MakeFullHarvest()
    {
        if (data.objType == EnvObjType.FOOD)
        {
            // Jumps straight to the cap without touching the timers.
            currentHarvestNum = GetMaxHarvestNum(level);
            SetHarvestObjects();
            IsMaxHarvestNum();
            CheckMaxVisibleNumAndPlayFX();
        }
    }

    bool CheckMaxVisibleNumAndPlayFX()
    {
        // The ready effect appears once the count reaches the smaller of the cap and the visible
        // maximum. At level 5 the cap is 7, so the effect shows at 5.
        if (currentHarvestNum >= Mathf.Min(GetMaxHarvestNum(level), MAX_VISIBLE_HARVEST_NUM))
        {
            if (envObjectCommonObjectHolder.harvestReadyFx != null)
            {
                envObjectCommonObjectHolder.harvestReadyFx.SetActive(true);

            }
            else
            {
                Debug.LogWarning("EnvObject에 envObjectCommonObjectHolder.harvestReadyFx가 없습니다. ");
            }
            return true;

        }
        return false;
    }





    bool IsMaxHarvestNum()
    {

        if (currentHarvestNum >= GetMaxHarvestNum(level))
        {
            return true;
        }
        return false;
    }

    void SetHarvestObjects()
    {
        // Only turns objects on. ResetHarvestTime and HarvestFood hide them.
        int visibleNum = Mathf.Min(currentHarvestNum, MAX_VISIBLE_HARVEST_NUM);
        for (int i = 0; i < visibleNum; i++)
        {
            HarvestObjects[i].SetActive(true);
        }
    }

    public void LevelUp(int addlevel)
    {
        // The guard compares only the current level with data.maxLevel before addlevel is added.
        if (Check_LevelUpEnable())
        {
            level += addlevel;
            // The coroutine is started by its name string, so renaming LevelUpSequence breaks this
            // call.
            StartCoroutine("LevelUpSequence");
        }
    }

    public bool Check_LevelUpEnable()
    {
        if (level < data.maxLevel)
        {
            return true;
        }

        return false;
    }



    IEnumerator LevelUpSequence()
    {
        // Timeline: 2 s, five pops 0.5 s apart, then 1 s before the reward popups, each followed
        // by 0.6 s.
        envObjectCommonObjectHolder.OpenHavestTimeUI(9f);
        envObjectCommonObjectHolder.RenderFx_bottom("levelUp");
        SoundManager.instance.PlayFx("fx_levelup");
        yield return new WaitForSeconds(2f);




        for (int i = 0; i < 5; i++)
        {
            animator.Play("pop", 0, 0);
            yield return new WaitForSeconds(0.5f);
        }




        yield return new WaitForSeconds(1f);

        // With a cap of HARVEST_NUM_MIN + level - 1, this difference is 1 at every level.
        int diff = GetMaxHarvestNum(level) - GetMaxHarvestNum(level - 1);
        envObjectCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.food, diff);

        yield return new WaitForSeconds(0.6f);

        // Example with harvestValue 10: level 2 gives ceil(1 + 10.7) = 12 and level 1 gives 10, so
        // the popup shows 2.
        diff = GetHarvestGoldAmount(level) - GetHarvestGoldAmount(level - 1);
        envObjectCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.gold, diff);
        yield return new WaitForSeconds(0.6f);
    }


    public float GetHavestGaugeFillAmount()
    {
        // 1 at the start of an interval and 0 when the harvest is due. It goes below 0 if progress
        // passes the interval.
        return GetHarvestRemainTime() / GetNextHarvestInterval(currentHarvestNum);

    }


    /// <summary>
    /// 수확되기까지 남은 시간
    /// </summary>
    /// <returns></returns>
    public float GetHarvestRemainTime()
    {
        // Negative once progress exceeds the interval. The tick loop treats anything at or below
        // float.Epsilon as due.
        return GetNextHarvestInterval(currentHarvestNum) - productProcessedTime;
    }

    /// <summary>
    /// HarvestNum 생산에 필요한 시간
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public float GetTotalHavestRemainTime(int level)
    {
        // Sums the intervals for harvest numbers 1 through the cap of the given level, whatever
        // the current progress. At level 1 with zero factors that is 3 × harvestTime.
        float totalTime = 0;
        int max = GetMaxHarvestNum(level);
        for (int i = 1; i <= max; i++)
        {
            totalTime += GetNextHarvestInterval(i);
        }
        return totalTime;
    }


    /// <summary>
    /// HarvestTimeInterval : Harvest에 필요한 시간은 
    /// HarvestTime + currentHarvestNumber X (ADD_TIME_PER_HARVESTNUM + HarvestTime X MUL_TIME_NUM_PER_HARVESTNUM)
    /// </summary>
    /// <param name="currentHarvestNumber"></param>
    /// <returns></returns>
    public float GetNextHarvestInterval(int currentHarvestNumber)
    {
        // Negative counts are clamped to 0, so the result is never below data.harvestTime while
        // the factors are non-negative.
        return data.harvestTime + Mathf.Max(0, currentHarvestNumber) * (ADD_TIME_PER_HARVESTNUM + data.harvestTime * MUL_TIME_NUM_PER_HARVESTNUM);
    }


    /// <summary>
    /// 레벨별 골드 수확량
    /// </summary>

    public int GetHarvestGoldAmount(int level)
    {
        // A linear term plus a 7%-per-level growth term, rounded up. Level 1 gives exactly
        // harvestValue.
        int value = Mathf.CeilToInt(data.harvestValue * (level - 1f) / 10f + data.harvestValue * Mathf.Pow(GOLD_EXP_PER_LEVEL, level - 1));
        return value;
    }


    public static int GetHarvestGoldAmount(int harvestValue, int level)
    {
        // This static form has only the growth term. For harvestValue 10 at level 2 it gives
        // ceil(10.7) = 11, where the instance form gives 12.
        int value = Mathf.CeilToInt(harvestValue * Mathf.Pow(GOLD_EXP_PER_LEVEL, level - 1));

        return value;
    }


    public int GetMaxHarvestNum(int level)
    {
        // Level 1 allows 3 harvests and level 5 allows 7.
        return HARVEST_NUM_MIN + level - 1;
    }




    public ResourceTypeAndPrice GetUpgradeResourceTypeAndPrice(int level)
    {
        // Always gems, at 10 per current level, so going up from level 3 costs 30.
        return new ResourceTypeAndPrice { resourceType = ResourceType.gem, price = GEM_AMOUNT_PER_LEVEL * level };
    }

    public void PlayPopAnimation()
    {
        if (animator != null)
        {
            animator.Play("pop", 0, 0);
        }
    }

    public void OnHoldUp()
    {
        if (animator != null)
        {
            animator.Play("pop", 0, 0);
        }
    }

    public void OnHoldDown()
    {
        if (animator != null)
        {
            animator.Play("pop", 0, 0);
        }
    }


    public void Despawn()
    {
        // Started by name, so the coroutine's name must stay as written.
        StartCoroutine("DespawnCourutine");
    }

    IEnumerator DespawnCourutine()
    {
        if (animator != null)
        {
            animator.Play("despawn", 0, 0);
        }

        // The effect is created at the collider centre, then moved to the object's own position.
        // One drop of the object's key is shown before the object is destroyed.
        GameObject fxInstance = Instantiate(despawnFxPrefab, centerPosition, Quaternion.identity);
        fxInstance.transform.position = transform.position;
        RewardDropUIController.instance.RenderEnvObjectDrop(data.key, 1, transform.position, 0);


        Destroy(gameObject);
        yield return null;

    }




    public void ResetHarvestTime()
    {
        // Clears the count and restarts the clock from now, hiding every harvest object.
        // productProcessedTime keeps its value.
        currentHarvestNum = 0;
        currentTime = DateTime.Now;
        lastHarvestTime = currentTime;

        for (int i = 0; i < MAX_VISIBLE_HARVEST_NUM; i++)
        {
            HarvestObjects[i].SetActive(false);
        }
    }

    public void AddFood()
    {
        PlayPopAnimation();
        // The count is raised before the range check. An out-of-range count is only logged.
        currentHarvestNum += 1;

        if (currentHarvestNum <= 0 || currentHarvestNum > GetMaxHarvestNum(level))
        {
            Debug.LogError("AddFood:longIndex" + currentHarvestNum);
        }

        // Past the visible maximum, the last object stays shown. A count of 7 gives index 4.
        HarvestObjects[Mathf.Min(currentHarvestNum - 1, MAX_VISIBLE_HARVEST_NUM - 1)].SetActive(true);


        // The next interval is timed from the tick clock, starting from zero progress.
        lastHarvestTime = currentTime;
        productProcessedTime = 0f;


        CheckMaxVisibleNumAndPlayFX();
    }

    public bool ReadyHarvest()
    {
        if (currentHarvestNum >= 1)
        {
            return true;
        }

        return false;
    }




    public void HarvestFood()
    {
        envObjectCommonObjectHolder.harvestReadyFx.SetActive(false);


        int harvestAmount = 1;
        // Each visible slot holds one harvest, but the last slot holds all the overflow. A count
        // of 7 gives 7-4 = 3 in one tap, while a count of 3 gives 1.
        if (currentHarvestNum > MAX_VISIBLE_HARVEST_NUM - 1)
        {
            harvestAmount = currentHarvestNum - (MAX_VISIBLE_HARVEST_NUM - 1);
        }

        // The top occupied slot is the one that pays out and is hidden.
        int objIdx = Mathf.Min(currentHarvestNum - 1, MAX_VISIBLE_HARVEST_NUM - 1);
        // Gem food shows only a gem drop. Any other food shows an item drop plus gold equal to the
        // per-harvest gold times the amount.
        if (data.foodkey == "gem")
        {
            RewardDropUIController.instance.RenderResourceDrop(ResourceType.gem, harvestAmount, HarvestObjects[objIdx].transform.position, 0);

        }
        else
        {

            if (harvestAmount > 1)
            {
                // Bundles of more than one are drawn at scale 1.6.
                RewardDropUIController.instance.RenderItemDrop((string)data.foodkey, harvestAmount, HarvestObjects[objIdx].transform.position, 0, 1.6f);
            }
            else
            {
                RewardDropUIController.instance.RenderItemDrop((string)data.foodkey, harvestAmount, HarvestObjects[objIdx].transform.position, 0, 1f);
            }

            RewardDropUIController.instance.RenderResourceDrop(ResourceType.gold, GetHarvestGoldAmount(level) * harvestAmount, HarvestObjects[objIdx].transform.position + new Vector3(0.4f, 0, 0), 0.2f);

        }
        HarvestObjects[objIdx].SetActive(false);


        lastHarvestTime = currentTime;
        // The gem branch only logs here. Food is added and the event raised only for other keys.
        if (data.foodkey == "gem")
        {
            Debug.Log("Gem_add:Harvest " + harvestAmount);
        }
        else
        {
            ResourceManager.instance.AddFood(data.foodkey, harvestAmount);
            if (HarvestFoodEvent != null)
                HarvestFoodEvent((string)data.foodkey);
        }

        currentHarvestNum -= harvestAmount;

        // Once the count reaches zero, the clock restarts and every harvest object is hidden.
        if (currentHarvestNum <= 0)
        {
            ResetHarvestTime();
        }
    }





    void OnApplicationPause(bool pauseStatus) //핸드폰이 잠수할때랑 돌아올때 확인
    {

        // data is still null when the app pauses before InitData has run.
        if (data != null)
        {
            if (!pauseStatus)
            {
                if (data.objType == EnvObjType.FOOD)
                {
                    // Realigns the tick clock with the wall clock, then counts the time spent
                    // away.
                    currentTime = DateTime.Now;
                    CheckTimeElapsed();
                }
            }
        }
        else
        {
            Debug.Log("envObject가 설치중에(data가 init되지 않음) OnApplicationPause가 발생했습니다.");

        }
    }
















    IEnumerator CheckHarvestTime()
    {
        while (true)
        {
            // A due harvest is added first and the second is ticked after. At the cap, progress is
            // held at zero, so a harvest taken from a full object starts a fresh interval.
            if (!IsMaxHarvestNum() && float.Epsilon >= GetHarvestRemainTime())
            {
                AddFood();
            }
            // The tick clock advances by one second per wait rather than reading the wall clock.
            // The resume handler brings it back into line.
            currentTime = currentTime.AddSeconds(1);

            if (!IsMaxHarvestNum())
            {
                productProcessedTime += 1;
            }
            else
            {
                productProcessedTime = 0;
            }
            yield return new WaitForSeconds(1f);
        }
    }
















    /// <summary>
    /// A tap, sent up from the touch child: a harvest object is harvested when food is ready, else
    /// shows the time to the next harvest; a functional object opens its UI.
    /// </summary>
    public void OnTouch()
    {
        if (data.objType == EnvObjType.FOOD)
        {
            // One harvest per tap. If nothing is ready, the timer UI opens for 3 s.
            if (ReadyHarvest())
                HarvestFood();
            else
                envObjectCommonObjectHolder.OpenHavestTimeUI(3f);
        }
        else if (data.objType == EnvObjType.functional)
        {
            OpenFunctionalUI();
        }
    }

    /// <summary>The level-up button: asks to pay the upgrade price, then levels up by one.</summary>
    public void OnClicked_LevelUp()
    {
        if (!Check_LevelUpEnable())
        {
            msgPopupUIController.instance.open(TextHelper.GetText("envObject_maxLevel"));
            return;
        }
        // The price comes from the level before the upgrade.
        ResourceTypeAndPrice price = GetUpgradeResourceTypeAndPrice(level);
        msgPopupUIController.instance.openYesNoResourcePopup(TextHelper.GetText("envObject_levelUp"), price.resourceType, price.price, BuyLevelUp);
    }

    void BuyLevelUp()
    {
        // The price is recomputed when confirmed, and the level-up happens only after payment.
        ResourceTypeAndPrice price = GetUpgradeResourceTypeAndPrice(level);
        if (!ResourceManager.instance.IsEnoughResource(price.resourceType, price.price))
        {
            msgPopupUIController.instance.open(TextHelper.GetText("NotEnough_" + price.resourceType));
            return;
        }
        if (price.resourceType == ResourceType.gem)
            ResourceManager.instance.SpendGem(price.price);
        else
            ResourceManager.instance.spendGold(price.price);
        LevelUp(1);
        // The new level is saved right after it is bought.
        GameManager.instance.BackUpSave(SaveLoadManager.SaveReason.AutoSave);
    }

    public void OpenFunctionalUI()
    {
        // Only the musicBox key opens anything. Other functional keys do nothing.
        if (data.key == "musicBox")
        {
            MusicBoxUIController.instance.open();
        }
    }



}
