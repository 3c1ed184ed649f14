using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One animal's stats and moods: level and exp, pet gauge, meals and snack sets, buffs, and the
/// smile points that turn into exp over time while the stat simulation runs.
/// </summary>
public class AnimalStat : MonoBehaviour
{
    public static event Action<AnimalStat> AnimalPetAdd;
    public static event Action<AnimalStat, string> AnimalEatAdd;
    public static event Action<AnimalStat, string> AnimalEatSnackSet;

    // Each teacher in a cage adds this share of a stat gain and these smile points to its animals.
    public static float teacher_add_ration = 0.1f;
    public static int teacher_add_HappyPoint = 10;
    public static ScFloat animalQuestEventRatio = 0.3f;

    static int BASE_LEVEL_EXP = 100;
    static int LEVEL_EXP_STEP = 50;
    static float LEVEL_SCORE_RATIO = 0.1f;
    static int EXP_TIME = 600;                  // seconds between two smile-point exp payouts
    static float PET_GAUGE_STEP = 0.1f;         // gauge filled by one stroke
    static float PET_RECHARGE_TIME = 1800f;     // pet buff, and wait before the next petting
    static float SNACK_RECHARGE_TIME = 3600f;   // wait after a finished snack set
    static float UNHAPPY_BUF_TIME = 600f;
    static float INVITE_TIME = 1800f;           // stay of a graduated animal's visit
    static float INTERACTION_TIME = 5f;         // seconds between two talks on tap
    static float EMOTICON_TIME = 30f;           // how often the eat and pet balloons come up
    static float EMOTICON_OPEN_TIME = 5f;
    static int ENV_MIN_BASE = 10;
    static int ENV_LEVEL_STEP = 10;
    static int ENV_RANGE = 50;
    static int ENV_SMILE_POINT = 30;
    static int MEAL_SMILE_POINT = 20;
    static int PET_SMILE_POINT = 20;
    static int FAVORITE_ENV_SMILE_POINT = 10;
    static int HAPPY_BUF_SMILE_POINT = 30;
    static int UNHAPPY_BUF_SMILE_POINT = -20;

    public AnimalSaveData data;
    public AnimalBaseStat baseStat;
    public AnimalInviteType animalInviteType;
    [HideInInspector]
    public AnimalQuest currentAnimalQuest;

    bool simulateMode;
    IEnumerator simulateCoroutine;
    float lastInteractionTime = -100f;
    float emoticonTime;
    bool leaving;

    void Awake()
    {
        // Each instance gets its own record, so copies of a prefab never share one.
        data = new AnimalSaveData();
    }

    void OnEnable()
    {
        TimeChecker.elaspedTimeEvent += OnElapsedTime;
        TimeChecker.am6Event += OnNewDay;
    }

    void OnDisable()
    {
        TimeChecker.elaspedTimeEvent -= OnElapsedTime;
        TimeChecker.am6Event -= OnNewDay;
    }

    /// <summary>Each morning the animal may get a letter again.</summary>
    void OnNewDay()
    {
        data.getLetterToday = false;
    }

    /// <summary>
    /// A newly spawned animal: level 1 with its base stats, a random name, entered this month and
    /// fed now. A normal spawn becomes a hatched garden animal.
    /// </summary>
    public void firstInit(AnimalType animalType, AnimalInviteType inviteType)
    {
        baseStat = GameDataManager.Instance.gameData.animalBaseStatTable[animalType];
        animalInviteType = inviteType == AnimalInviteType.normal ? AnimalInviteType.hatchedAnimal : inviteType;

        data = new AnimalSaveData();
        data.animalType = animalType;
        var names = GameDataManager.Instance.gameData.animalNameList;
        data.animalName = names[UnityEngine.Random.Range(0, names.Count)].GetString();
        data.animalLevel = 1;
        data.weight = baseStat.weight;
        data.gagScore = baseStat.gagScore;
        data.loveScore = baseStat.loveScore;
        data.inventScore = baseStat.inventScore;
        data.lastMealTime = DateTime.Now;
        data.remainExpTime = EXP_TIME;
        data.animalRecord.entered_year = (int)ScheduleManager.instance.currentYear;
        data.animalRecord.entered_month = (int)ScheduleManager.instance.currentMonthIndex + 1;
        data.animalRecord.gotfavorateEnvObject = new bool[baseStat.envObject.Length];
    }

    /// <summary>
    /// Starts the visit of a graduated animal whose saved data was just set.
    /// </summary>
    public void Set_InviteCondition()
    {
        data.remainInviteTime = INVITE_TIME;
        data.lastMealTime = DateTime.Now;
        data.remainUnHappyTime = 0;
    }

    /// <summary>
    /// UI copies only show the animal; every other animal runs the stat simulation.
    /// </summary>
    public void SetSimulateMode(AnimalInviteType inviteType)
    {
        simulateMode = inviteType != AnimalInviteType.UI;
        if (simulateMode)
            StartSimulateStat();
        else
            StopSimulateStat();
    }

    public void StartSimulateStat()
    {
        if (!simulateMode || simulateCoroutine != null)
            return;
        simulateCoroutine = SimulateStat();
        StartCoroutine(simulateCoroutine);
    }

    public void StopSimulateStat()
    {
        if (simulateCoroutine != null)
        {
            StopCoroutine(simulateCoroutine);
            simulateCoroutine = null;
        }
    }

    IEnumerator SimulateStat()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            TickStat(1f);
        }
    }

    void OnElapsedTime()
    {
        if (simulateCoroutine != null)
            TickStat(TimeChecker.instance.elapsedTime);
    }

    /// <summary>
    /// Advances the timers by the given seconds, pays smile-point exp, and shows the hungry and
    /// pet balloons now and then.
    /// </summary>
    void TickStat(float seconds)
    {
        data.petRemainTime = Mathf.Max(0f, data.petRemainTime - seconds);
        data.remainSnackTime = Mathf.Max(0f, data.remainSnackTime - seconds);
        data.remainHappyTime = Mathf.Max(0f, data.remainHappyTime - seconds);
        data.remainUnHappyTime = Mathf.Max(0f, data.remainUnHappyTime - seconds);

        if (GetCurrentMealCondition() == MealCondition.hungry && data.remainUnHappyTime <= 0f)
            data.remainUnHappyTime = UNHAPPY_BUF_TIME;

        data.totalSmilePoint = GetTotalSmilePoint();

        if (animalInviteType == AnimalInviteType.graduatedAnimalInvite)
        {
            data.remainInviteTime -= seconds;
            if (data.remainInviteTime <= 0f && !leaving)
            {
                leaving = true;
                AnimalController controller = GetComponent<AnimalController>();
                controller.StartCoroutine(controller.InvitedAnimalGoodByeSequence());
                return;
            }
        }

        if (animalInviteType != AnimalInviteType.teacher)
        {
            data.remainExpTime = data.remainExpTime - Mathf.RoundToInt(seconds);
            while (data.remainExpTime <= 0)
            {
                data.remainExpTime = data.remainExpTime + EXP_TIME;
                AddAnimalExp(data.totalSmilePoint);
            }
            CheckLevelUp();
        }

        emoticonTime += seconds;
        if (emoticonTime >= EMOTICON_TIME)
        {
            emoticonTime = 0f;
            EmoticonUI emoticonUI = GetComponent<AnimalFXrender>().animalCommonObjectHolder.emoticonUI;
            if (GetCurrentMealCondition() == MealCondition.hungry)
                emoticonUI.open(Emoticon.eat, EMOTICON_OPEN_TIME);
            if (IsPetEnable())
                emoticonUI.open(Emoticon.pet, EMOTICON_OPEN_TIME);
        }
    }

    #region level and exp

    public int getCurrentLevelExp(int level)
    {
        return BASE_LEVEL_EXP + level * LEVEL_EXP_STEP;
    }

    public void AddAnimalExp(int exp)
    {
        if (animalInviteType == AnimalInviteType.teacher)
            return;
        data.animalExp = data.animalExp + exp;
        CheckLevelUp();
    }

    void CheckLevelUp()
    {
        if (data.animalExp >= getCurrentLevelExp(data.animalLevel))
            GetComponent<AnimalController>().LevelUp();
    }

    /// <summary>
    /// Spends the level's exp, goes up one level and adds each stat's gain for the new level.
    /// </summary>
    public void LevelUp()
    {
        data.animalExp = data.animalExp - getCurrentLevelExp(data.animalLevel);
        data.animalLevel = data.animalLevel + 1;
        data.weight += calcScorePerLevel(baseStat.weight, data.animalLevel);
        data.gagScore += calcScorePerLevel(baseStat.gagScore, data.animalLevel);
        data.loveScore += calcScorePerLevel(baseStat.loveScore, data.animalLevel);
        data.inventScore += calcScorePerLevel(baseStat.inventScore, data.animalLevel);
    }

    /// <summary>
    /// The stat gained on reaching the level: a tenth of the base stat per level, e.g. base 10 at
    /// level 3 gives 3.
    /// </summary>
    public float calcScorePerLevel(float baseScore, int level)
    {
        return baseScore * LEVEL_SCORE_RATIO * level;
    }

    /// <summary>
    /// A contest NPC: base stats grown level by level, the main skill growing twice as fast.
    /// </summary>
    public void SetNPCLevelAndStatWithMainSkill(int level)
    {
        baseStat = GameDataManager.Instance.gameData.animalBaseStatTable[data.animalType];
        data.animalLevel = 1;
        data.weight = baseStat.weight;
        data.gagScore = baseStat.gagScore;
        data.loveScore = baseStat.loveScore;
        data.inventScore = baseStat.inventScore;
        while (data.animalLevel < level)
        {
            data.animalExp = getCurrentLevelExp(data.animalLevel);
            LevelUp();
            GiveMainSkillBonus(calcScorePerLevel(GetMainSkillBaseScore(), data.animalLevel));
        }
    }

    public int GetLevelUpSuccessUserEXP()
    {
        return 50 + 10 * data.animalLevel;
    }

    public int GetSimpleTouchExp()
    {
        return 1;
    }

    public int GetPetSuccessPoint()
    {
        return 5 + data.animalLevel;
    }

    public int GetFavoriteEnvObjectPoint()
    {
        return 100;
    }

    public int GetCardEXP()
    {
        return 50;
    }

    public int GetEatSnackSetAnimalExp()
    {
        return 30 + 5 * data.animalLevel;
    }

    public int GetEatSnackSetUserExp()
    {
        return 10 + 2 * data.animalLevel;
    }

    /// <summary>
    /// Exp for a social event: 20, doubled for the animal that started it, and half again more
    /// when the event is of the animal's own skill.
    /// </summary>
    public int GetEventSuccessExp(SkillType skillType, bool self)
    {
        int exp = 20;
        if (self)
            exp *= 2;
        if (skillType == baseStat.skillType)
            exp += exp / 2;
        return exp;
    }

    /// <summary>The stat an activities-candy event adds: 1 plus a tenth per level.</summary>
    public float GetCandyStatScore()
    {
        return 1f + data.animalLevel * 0.1f;
    }

    public int GetGraduationGemAmount()
    {
        return 5 + data.animalLevel;
    }

    #endregion

    #region main skill and costume

    public SkillType GetMainSkillType()
    {
        return baseStat.skillType;
    }

    float GetMainSkillBaseScore()
    {
        if (baseStat.skillType == SkillType.weight) return baseStat.weight;
        if (baseStat.skillType == SkillType.gag) return baseStat.gagScore;
        if (baseStat.skillType == SkillType.love) return baseStat.loveScore;
        return baseStat.inventScore;
    }

    public void GiveMainSkillBonus(float amount)
    {
        if (baseStat.skillType == SkillType.weight) data.weight += amount;
        else if (baseStat.skillType == SkillType.gag) data.gagScore += amount;
        else if (baseStat.skillType == SkillType.love) data.loveScore += amount;
        else data.inventScore += amount;
    }

    public float GetCostumePartStatBonus()
    {
        return GetMainSkillBaseScore() * 0.1f;
    }

    public float GetCostumeSetStatBonus()
    {
        return GetMainSkillBaseScore() * 0.3f;
    }

    #endregion

    #region pet

    public bool IsPetEnable()
    {
        return data.petRemainTime <= 0f;
    }

    /// <summary>
    /// One stroke fills the gauge a step; a full gauge is a successful petting, which starts the
    /// pet buff and its recharge.
    /// </summary>
    public bool PetSuccess()
    {
        if (!IsPetEnable())
            return false;
        data.petGuageAmount += PET_GAUGE_STEP;
        if (data.petGuageAmount < 1f - 0.001f)
            return false;
        data.petGuageAmount = 0f;
        data.petRemainTime = PET_RECHARGE_TIME;
        data.animalRecord.petCount++;
        if (AnimalPetAdd != null)
            AnimalPetAdd(this);
        return true;
    }

    /// <summary>Recharge progress, from 0 just after petting to 1 when petting is possible again.</summary>
    public float GetCurrentPetGauge()
    {
        return 1f - data.petRemainTime / PET_RECHARGE_TIME;
    }

    #endregion

    #region meal and snack

    /// <summary>
    /// Teachers feed the others and take no meals (full). Any other animal is hungry once a meal
    /// time has passed since its last meal, and none (nothing wanted) until then.
    /// </summary>
    public MealCondition GetCurrentMealCondition()
    {
        if (animalInviteType == AnimalInviteType.teacher)
            return MealCondition.full;
        if (DateTime.Now >= ScheduleManager.instance.GetNextMealTime(data.lastMealTime))
            return MealCondition.hungry;
        return MealCondition.none;
    }

    public void eat(string mealKey)
    {
        data.lastMealTime = DateTime.Now;
        if (AnimalEatAdd != null)
            AnimalEatAdd(this, mealKey);
    }

    /// <summary>
    /// A meal a teacher gave while the game was away: the meal's bonus is added at once.
    /// </summary>
    public void EatMealByTeacher(string mealKey)
    {
        MealData mealData = GameDataManager.Instance.gameData.mealTable[mealKey];
        data.lastMealTime = DateTime.Now;
        RemoveUnhappyBuf();
        if (mealData.animalStatBonusType == AnimalStatBonusType.animalExp)
            AddAnimalExp((int)mealData.bonus_amount);
        else if (mealData.animalStatBonusType == AnimalStatBonusType.weight)
            data.weight += mealData.bonus_amount;
    }

    public string[] GetCurrentSnackName()
    {
        return GameDataManager.Instance.gameData.snackSetTable[baseStat.snack[data.currentSnackSetIndex]].snack1;
    }

    public bool CheckWantedSnack(string snackKey)
    {
        if (data.remainSnackTime > 0f)
            return false;
        string[] snacks = GetCurrentSnackName();
        for (int i = 0; i < snacks.Length; i++)
        {
            if (snacks[i] == snackKey && !data.bSnackEat[i])
                return true;
        }
        return false;
    }

    /// <summary>
    /// Marks the snack eaten and adds its bonus. With both snacks eaten the set is done: the flags
    /// clear, the next set comes after a recharge, and AnimalEatSnackSet is raised.
    /// </summary>
    public void eatSnack(string snackKey)
    {
        string[] snacks = GetCurrentSnackName();
        for (int i = 0; i < snacks.Length; i++)
        {
            if (snacks[i] == snackKey && !data.bSnackEat[i])
            {
                data.bSnackEat[i] = true;
                break;
            }
        }

        SnackData snackData = GameDataManager.Instance.gameData.snackTable[snackKey];
        if (snackData.animalStatBonusType == AnimalStatBonusType.weight)
        {
            data.weight += snackData.bonus_amount;
        }
        else if (snackData.animalStatBonusType == AnimalStatBonusType.all)
        {
            data.gagScore += snackData.bonus_amount;
            data.loveScore += snackData.bonus_amount;
            data.inventScore += snackData.bonus_amount;
        }

        if (data.bSnackEat[0] && data.bSnackEat[1])
        {
            string snackSetKey = baseStat.snack[data.currentSnackSetIndex];
            data.bSnackEat[0] = false;
            data.bSnackEat[1] = false;
            data.currentSnackSetIndex = (data.currentSnackSetIndex + 1) % baseStat.snack.Length;
            data.remainSnackTime = SNACK_RECHARGE_TIME;
            data.animalRecord.snackSetEatNum++;
            if (AnimalEatSnackSet != null)
                AnimalEatSnackSet(this, snackSetKey);
        }
    }

    public void SetSnack_Eatable()
    {
        data.remainSnackTime = 0f;
    }

    #endregion

    #region buffs, quest and letter

    public bool IsHappyBufTime()
    {
        return data.remainHappyTime > 0f;
    }

    public bool IsUnHappyBufTime()
    {
        return data.remainUnHappyTime > 0f;
    }

    public float GetRemainHappyTime()
    {
        return data.remainHappyTime;
    }

    public float GetRemainUnHappyTime()
    {
        return data.remainUnHappyTime;
    }

    public void StartHappyBuf(float time)
    {
        data.remainHappyTime = time;
        data.remainUnHappyTime = 0f;
    }

    public void RemoveUnhappyBuf()
    {
        data.remainUnHappyTime = 0f;
    }

    /// <summary>A tap leads to talk at most once every few seconds.</summary>
    public bool TryInteraction()
    {
        if (Time.time - lastInteractionTime < INTERACTION_TIME)
            return false;
        lastInteractionTime = Time.time;
        return true;
    }

    /// <summary>An animal asks for a quest only with none running and no buff on.</summary>
    public bool IsAnimalQuestEnable()
    {
        return currentAnimalQuest == null && !IsHappyBufTime() && !IsUnHappyBufTime();
    }

    public void SetAnimalQuest(AnimalQuest animalQuest)
    {
        currentAnimalQuest = animalQuest;
    }

    public void RemoveAnimalQuest()
    {
        currentAnimalQuest = null;
    }

    public void GetLetter(string letter)
    {
        data.animalRecord.letters.Add(letter);
    }

    /// <summary>Months since the animal entered the garden.</summary>
    public int GetInGardenDuation()
    {
        return (ScheduleManager.instance.currentYear - data.animalRecord.entered_year) * 12
            + ScheduleManager.instance.currentMonthIndex + 1 - data.animalRecord.entered_month;
    }

    #endregion

    #region smile points

    /// <summary>The cage's env point the animal needs, growing with its level.</summary>
    public float GetCurrentEnvMin()
    {
        return ENV_MIN_BASE + ENV_LEVEL_STEP * data.animalLevel;
    }

    public float GetCurrentEnvMax()
    {
        return GetCurrentEnvMin() + ENV_RANGE;
    }

    /// <summary>Nothing below min, the full env points from max, and in between in proportion.</summary>
    public int GetEvnSmilePoint(float min, float max, int envPoint)
    {
        return Mathf.RoundToInt(ENV_SMILE_POINT * Mathf.Clamp01((envPoint - min) / (max - min)));
    }

    public int GetMealSmilePoint()
    {
        return GetCurrentMealCondition() == MealCondition.none ? MEAL_SMILE_POINT : 0;
    }

    public int GetPetSmilePoint()
    {
        return data.petRemainTime > 0f ? PET_SMILE_POINT : 0;
    }

    public int GetFavoriteEnvSmilePoint(int index)
    {
        return data.animalRecord.gotfavorateEnvObject[index] ? FAVORITE_ENV_SMILE_POINT : 0;
    }

    public int GetHappyBufSmilePoint()
    {
        return HAPPY_BUF_SMILE_POINT;
    }

    public int GetUnHappyBufSmilePoint()
    {
        return UNHAPPY_BUF_SMILE_POINT;
    }

    /// <summary>Smile points from the teachers in the animal's cage; teachers themselves get none.</summary>
    public int GetTeacherHappyPoint()
    {
        if (animalInviteType == AnimalInviteType.teacher)
            return 0;
        return teacher_add_HappyPoint * GetComponentInParent<Cage>().GetTeacherAnimalNum();
    }

    public int GetTotalSmilePoint()
    {
        int envPoint = (int)GetComponentInParent<Cage>().envPoint;
        int total = GetMealSmilePoint() + GetPetSmilePoint() + GetTeacherHappyPoint()
            + GetEvnSmilePoint(GetCurrentEnvMin(), GetCurrentEnvMax(), envPoint);
        for (int i = 0; i < baseStat.envObject.Length; i++)
        {
            if (baseStat.envObject[i] != "none")
                total += GetFavoriteEnvSmilePoint(i);
        }
        if (IsHappyBufTime())
            total += GetHappyBufSmilePoint();
        else if (IsUnHappyBufTime())
            total += GetUnHappyBufSmilePoint();
        return Mathf.Max(0, total);
    }

    public int GetMaxSmilePoint()
    {
        int max = ENV_SMILE_POINT + MEAL_SMILE_POINT + PET_SMILE_POINT + HAPPY_BUF_SMILE_POINT + GetTeacherHappyPoint();
        for (int i = 0; i < baseStat.envObject.Length; i++)
        {
            if (baseStat.envObject[i] != "none")
                max += FAVORITE_ENV_SMILE_POINT;
        }
        return max;
    }

    #endregion
}
