/*
 * Tracks the kitchen's upgrade level and handles its level-up and meal buttons. levelUpLock holds
 * the account level needed for each next kitchen level, and levelUpPrice holds the gold cost, both
 * indexed by the current level. A level-up click checks the cap, then the account level, then
 * opens a yes/no gold popup whose confirmation runs BuyLevelUp. BuyLevelUp spends gold, raises the
 * level and requests an auto backup save.
 */
using UnityEngine;

public class KitchenManager : MonoBehaviour {

    /// <summary>
    /// Set by Awake to the first instance; a later copy destroys its own component.
    /// </summary>
    public static KitchenManager instance = null;
    [HideInInspector]
    public ScInt kitchenLevel = 0;
    /// <summary>
    /// Account level needed to go from kitchen level i to i+1. For example, at kitchen level 2 the
    /// account needs level 18. The array's length, 6, is the highest kitchen level.
    /// </summary>
    public static ScInt[]   levelUpLock     = { 7, 14, 18, 22, 26, 30 };
    /// <summary>
    /// Gold for the next level, indexed by the current level, so level 0 to 1 costs 3000.
    /// </summary>
    public static ScInt[] levelUpPrice = { 3000,10000,30000,60000,120000,200000,300000 };

    void Awake()
    {
        if (instance == null)//이 스크립트가 instance가 되지 않았다면
        {
            instance = this;//instance로 만들어준다.
        }
        else if (instance != this)//이미 instance인 스크립트가 있는데 내가 instance가 아니라면
        {
            Destroy(this);//삭제한다.
        }
    }
    public void Reset()
    {
        kitchenLevel = 0;
    }
    public bool CheckKitchenLevel(int goalLevel)
    {
        if (kitchenLevel >= goalLevel)
            return true;
        else
            return false;
    }
    public bool IsLevelUpEnable_userLevel()
    {
        // The length check comes first so levelUpLock is never indexed past its end at the cap.
        if (kitchenLevel < levelUpLock.Length)
        {
            if (ResourceManager.instance.accountLevel >= GetUserAccountLevelforKitchenLevelup())
                return true;
            else
                return false;
        }
        else
            return false;
    }
    public int GetUserAccountLevelforKitchenLevelup()
    {
        return levelUpLock[kitchenLevel];
    }
    public int GetCurrentLevelupCost()
    {
        return levelUpPrice[kitchenLevel];
    }
    public bool KitchenLevelUp()
    {
        // No gold is charged here; BuyLevelUp spends it first. The save comes after the increment
        // so the new level is written.
        if (kitchenLevel < levelUpLock.Length)
        {
            kitchenLevel += 1;
            GameManager.instance.BackUpSave(SaveLoadManager.SaveReason.AutoSave);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>The kitchen's level-up button: locked below the account level, refused at the cap or without the gold.</summary>
    public void OnClicked_LevelUp()
    {
        if (kitchenLevel >= levelUpLock.Length)
        {
            msgPopupUIController.instance.open(TextHelper.GetText("kitchen_maxLevel"));
        }
        else if (!IsLevelUpEnable_userLevel())
        {
            LockConditionUIController.instance.OpenLockMode(CheckCondition.GetConditionText(CheckType.accountLevel, GetUserAccountLevelforKitchenLevelup().ToString()));
        }
        else
        {
            msgPopupUIController.instance.openYesNoResourcePopup(TextHelper.GetText("kitchen_levelUp"), ResourceType.gold, GetCurrentLevelupCost(), BuyLevelUp);
        }
    }

    /// <summary>
    /// Runs on the popup's yes, and reads the cost again from the current level.
    /// </summary>
    void BuyLevelUp()
    {
        if (ResourceManager.instance.spendGold(GetCurrentLevelupCost()))
            KitchenLevelUp();
        else
            msgPopupUIController.instance.open(TextHelper.GetText("NotEnough_gold"));
    }

    /// <summary>The kitchen's meal button: one meal for its price in gold, once the kitchen makes it.</summary>
    public void OnClicked_BuyMeal(string mealKey)
    {
        MealData mealData = GameDataManager.Instance.gameData.mealTable[mealKey];
        if (!CheckKitchenLevel(mealData.kitchenLevel))
        {
            LockConditionUIController.instance.OpenLockMode(CheckCondition.GetConditionText(CheckType.kitchenLevel, mealData.kitchenLevel.ToString()));
        }
        else if (ResourceManager.instance.spendGold(mealData.price))
        {
            // Gold is spent before the meal is added, so a failed spend adds nothing.
            ResourceManager.instance.AddMeal(mealKey, 1);
        }
        else
        {
            msgPopupUIController.instance.open(TextHelper.GetText("NotEnough_gold"));
        }
    }

    void Start () {
	
	}

    void Update()
    {

    }
}
