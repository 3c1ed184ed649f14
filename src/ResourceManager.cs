using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's stock: gold, gems, the account level and its experience, and the inventories of
/// food, meals, snacks, other items (candies, sandglasses), animal cards, special invite cards,
/// stored environment objects, costume parts and screenshot items. Spending more than is held is
/// refused and changes nothing.
/// </summary>
public class ResourceManager : MonoBehaviour
{
    public static ResourceManager instance = null;

    /// <summary>Items of ETCInventory that the code names; the key is the member's name.</summary>
    public enum etc_item_type
    {
        activitiesCandy,
        sandglass,
    }

    // Experience for one account level is this much times the level: 100 from 1 to 2, 200 from 2 to 3.
    static int EXP_PER_LEVEL = 100;

    public ScLong gold = 0;
    public ScInt gem = 0;
    public ScInt accountLevel = 1;
    public ScInt accountLevelExp = 0;
    public string gardenName = string.Empty;

    public Dictionary<ScString, ScInt> FoodInventory = new Dictionary<ScString, ScInt>();
    public Dictionary<ScString, ScInt> MealInventory = new Dictionary<ScString, ScInt>();
    public Dictionary<ScString, ScInt> SnackInventory = new Dictionary<ScString, ScInt>();
    public Dictionary<ScString, ScInt> ETCInventory = new Dictionary<ScString, ScInt>();
    public Dictionary<ScString, Inventory_EnvObjectData_Stackable> ETC_EnvObject_Inventory = new Dictionary<ScString, Inventory_EnvObjectData_Stackable>();
    public Dictionary<AnimalType, ScInt> animalCardInven = new Dictionary<AnimalType, ScInt>();
    public Dictionary<AnimalType, ScInt> animalSpecialInviteCardInven = new Dictionary<AnimalType, ScInt>();
    /// <summary>Keys are "partKey#colorIndex".</summary>
    public Dictionary<ScString, ScInt> CostumePart_Inventory = new Dictionary<ScString, ScInt>();
    public Dictionary<ScString, ScInt> RedeemedCouponCode = new Dictionary<ScString, ScInt>();
    public Dictionary<string, bool> ScreenShotItemInven = new Dictionary<string, bool>();

    // The top bar: what the player holds, redrawn every frame.
    public Text goldText;
    public Text gemText;
    public Text accountLevelText;

    void LateUpdate()
    {
        goldText.text = gold.ToString();
        gemText.text = gem.ToString();
        accountLevelText.text = accountLevel.ToString();
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
        }
    }

    /// <summary>A new game's stock: level 1, nothing held, an entry of 0 for every table item.</summary>
    public void Reset()
    {
        gold = 0;
        gem = 0;
        accountLevel = 1;
        accountLevelExp = 0;
        gardenName = string.Empty;

        FoodInventory = new Dictionary<ScString, ScInt>();
        MealInventory = new Dictionary<ScString, ScInt>();
        SnackInventory = new Dictionary<ScString, ScInt>();
        ETCInventory = new Dictionary<ScString, ScInt>();
        ETC_EnvObject_Inventory = new Dictionary<ScString, Inventory_EnvObjectData_Stackable>();
        animalCardInven = new Dictionary<AnimalType, ScInt>();
        animalSpecialInviteCardInven = new Dictionary<AnimalType, ScInt>();
        CostumePart_Inventory = new Dictionary<ScString, ScInt>();
        RedeemedCouponCode = new Dictionary<ScString, ScInt>();
        ScreenShotItemInven = new Dictionary<string, bool>();

        UpdateInventory();
    }

    /// <summary>
    /// Adds an entry of 0 for every table item the inventories do not hold yet, so items added to
    /// the tables after a save was made can be looked up; entries held are kept.
    /// </summary>
    public void UpdateInventory()
    {
        GameData gameData = GameDataManager.Instance.gameData;

        foreach (string key in gameData.foodTable.Keys)
            AddMissing(FoodInventory, key);
        foreach (string key in gameData.mealTable.Keys)
            AddMissing(MealInventory, key);
        foreach (string key in gameData.snackTable.Keys)
            AddMissing(SnackInventory, key);
        foreach (string key in gameData.candyTable.Keys)
            AddMissing(ETCInventory, key);
        foreach (string key in Enum.GetNames(typeof(etc_item_type)))
            AddMissing(ETCInventory, key);

        foreach (AnimalType animalType in Enum.GetValues(typeof(AnimalType)))
        {
            if (!animalCardInven.ContainsKey(animalType))
                animalCardInven.Add(animalType, 0);
            if (!animalSpecialInviteCardInven.ContainsKey(animalType))
                animalSpecialInviteCardInven.Add(animalType, 0);
        }

        foreach (string key in gameData.ScreenShotItemTable.Keys)
        {
            if (!ScreenShotItemInven.ContainsKey(key))
                ScreenShotItemInven.Add(key, false);
        }
    }

    static void AddMissing(Dictionary<ScString, ScInt> inventory, string key)
    {
        if (!inventory.ContainsKey(key))
            inventory.Add(key, 0);
    }

    static void AddItem(Dictionary<ScString, ScInt> inventory, string key, int num)
    {
        if (inventory.ContainsKey(key))
            inventory[key] += num;
        else
            inventory.Add(key, num);
    }

    /// <summary>Takes num of key if that many are held; otherwise changes nothing and returns false.</summary>
    static bool MinusItem(Dictionary<ScString, ScInt> inventory, string key, int num)
    {
        if (!inventory.ContainsKey(key) || inventory[key] < num)
            return false;
        inventory[key] -= num;
        return true;
    }

    #region gold, gem, account level

    public void addMoney(int amount)
    {
        gold += amount;
    }

    public bool spendGold(int amount)
    {
        if (gold < amount)
            return false;
        gold -= amount;
        return true;
    }

    public void AddGem(int amount)
    {
        gem += amount;
    }

    public bool SpendGem(int amount)
    {
        if (gem < amount)
            return false;
        gem -= amount;
        return true;
    }

    /// <summary>Whether amount of gold or gems is held; no other resource type is held as stock.</summary>
    public bool IsEnoughResource(ResourceType resourceType, int amount)
    {
        if (resourceType == ResourceType.gold)
            return gold >= amount;
        if (resourceType == ResourceType.gem)
            return gem >= amount;
        return false;
    }

    /// <summary>
    /// Adds account experience and raises the level for each full step (level times 100), keeping
    /// the rest; a level up is recorded for the account-level achievement.
    /// </summary>
    public void AddAccountExp(int exp)
    {
        accountLevelExp += exp;
        int startLevel = accountLevel;
        while (accountLevelExp >= GetLevelUpExp())
        {
            accountLevelExp -= GetLevelUpExp();
            accountLevel += 1;
        }
        if (accountLevel != startLevel)
        {
            AchievementManager.instance.Check_accountLevel_Absolute(accountLevel);
        }
    }

    int GetLevelUpExp()
    {
        return accountLevel * EXP_PER_LEVEL;
    }

    #endregion

    #region food, meal, snack, other items

    public void AddFood(string key, int num)
    {
        AddItem(FoodInventory, key, num);
    }

    public void AddMeal(string key, int num)
    {
        AddItem(MealInventory, key, num);
    }

    public bool MinusMeal(string key, int num)
    {
        return MinusItem(MealInventory, key, num);
    }

    public void AddSnack(string key, int num)
    {
        AddItem(SnackInventory, key, num);
    }

    public bool MinusSnack(string key, int num)
    {
        return MinusItem(SnackInventory, key, num);
    }

    /// <summary>The first meal in the inventory that is held, or null when no meal is left.</summary>
    public string SelectOneMeal()
    {
        foreach (KeyValuePair<ScString, ScInt> meal in MealInventory)
        {
            if (meal.Value > 0)
                return meal.Key;
        }
        return null;
    }

    public void AddETC_Item(etc_item_type itemType, int num)
    {
        AddItem(ETCInventory, itemType.ToString(), num);
    }

    public bool MinusETC_Item(etc_item_type itemType, int num)
    {
        return MinusItem(ETCInventory, itemType.ToString(), num);
    }

    public int GetETC_ItemNum(etc_item_type itemType)
    {
        ScInt num;
        if (ETCInventory.TryGetValue(itemType.ToString(), out num))
            return num;
        return 0;
    }

    #endregion

    #region cards, costume parts, environment objects

    public bool Minus_Card(AnimalType animalType, int num)
    {
        if (!animalCardInven.ContainsKey(animalType) || animalCardInven[animalType] < num)
            return false;
        animalCardInven[animalType] -= num;
        return true;
    }

    public void Add_CostumePart(string key, int num)
    {
        AddItem(CostumePart_Inventory, key, num);
    }

    public bool Minus_CostumePart(string key, int num)
    {
        return MinusItem(CostumePart_Inventory, key, num);
    }

    /// <summary>Stores an environment object taken out of a garden, keeping its level.</summary>
    public void AddETC_EnvObject(EnvObject envObject)
    {
        PushEnvObject(envObject.data.key, envObject.level);
    }

    /// <summary>Stores num new environment objects of level 1.</summary>
    public void Add_new_ETC_EnvObject(string key, int num)
    {
        for (int i = 0; i < num; i++)
        {
            PushEnvObject(key, 1);
        }
    }

    void PushEnvObject(string key, int level)
    {
        Inventory_EnvObjectData_Stackable stack;
        if (!ETC_EnvObject_Inventory.TryGetValue(key, out stack))
        {
            stack.levelStack = new Stack<ScInt>();
            ETC_EnvObject_Inventory.Add(key, stack);
        }
        stack.levelStack.Push(level);
    }

    #endregion
}
