/*
 * Lets teacher animals feed the normal animals of their cage, drawing meals from ResourceManager.
 * When TimeChecker raises its elapsed-time event, check_elapsedTimeAndGiveMeal works out how many
 * meal slots passed since the last save and feeds that many rounds at once, leaving its results in
 * the public fields. During play, CheckAndGiveMealOnPlay polls every three seconds and has a
 * random idle teacher feed each hungry idle animal. An animal counts as a teacher when its base
 * tier is 1000 or more, the same rule Cage uses.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeacherManager : MonoBehaviour
{
    public static TeacherManager instance;
    /// <summary>
    /// Upper bound for the catch-up rounds fed in one check; larger counts are clamped to it.
    /// </summary>
    public static int MAX_MEALTIME = 21;

    public bool bOpenPopupUI = false;
    public bool bMealComplete = false;
    public int elapsedMealTimes = 0;
    public int totalConsumedMeal = 0;
    public float mealCheckWaitTime = 3.0f;
    bool onTeacherMealAction = false;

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

        onTeacherMealAction = false;
    }

    private void OnEnable()
    {
        // Subscribed while enabled and removed in OnDisable, so a disabled manager ignores
        // elapsed-time checks.
        TimeChecker.elaspedTimeEvent += check_elapsedTimeAndGiveMeal;
    }
    void OnDisable()
    {
        TimeChecker.elaspedTimeEvent -= check_elapsedTimeAndGiveMeal;
    }

    void Start()
    {
        StartCoroutine(CheckAndGiveMealOnPlay());
    }

    /// <summary>
    /// 조련실의 선생님의 보너스 팩터를 가져옴
    /// </summary>
    public float GetCurrentCageTeacerCandyBonusFactor(SkillType skilltype, Cage cage)
    {
        // Adds teacher_add_ration once per teacher with the matching skill: two matching teachers
        // give twice the ratio, none gives 0.
        AnimalStat[] teacherStats = cage.GetTeacherAnimalStats();
        float factor = 0.0f;
        foreach (var item in teacherStats)
        {
            //해당스킬 타입과 보너스 이펙트 타입이 같으면..
            if (item.baseStat.skillType == skilltype)
            {
                factor += AnimalStat.teacher_add_ration;
            }
        }
        return factor;
    }

    public bool isTeacherAnimal(AnimalType animalType)
    {
        if (GameDataManager.Instance.gameData.animalBaseStatTable[animalType].tier >= 1000)
            return true;
        else
            return false;
    }
    

    void check_elapsedTimeAndGiveMeal()
    {
        bOpenPopupUI = false;
        System.DateTime flagday = new System.DateTime(2017, 5, 18);
        System.DateTime lastSavedDateTime = TimeChecker.instance.GetLastSavedTime();
        
        elapsedMealTimes = 0;
        totalConsumedMeal = 0;

        // Both spans start at the same fixed reference day and keep only whole days, so their
        // difference counts midnights crossed: saved at 23:00 and checked at 01:00 the next day
        // gives 1, and each crossed day is worth three meal slots.
        int elapsedDaysFromNow = (System.DateTime.Now - flagday).Days;
        int elapsedDaysFromLastSaveTime = (lastSavedDateTime - flagday).Days;
        int elapsedDayFromLastSavedTimeToEndOfDay = elapsedDaysFromNow - elapsedDaysFromLastSaveTime;
        if (elapsedDayFromLastSavedTimeToEndOfDay >= 1)
        {
            elapsedMealTimes = elapsedDayFromLastSavedTimeToEndOfDay * 3;
            lastSavedDateTime.AddDays(elapsedDayFromLastSavedTimeToEndOfDay);
        }

        int leftMealTimesAtLastSave = ScheduleManager.instance.GetTodayLeftMealTime(lastSavedDateTime);
        int leftMealTimesNow = ScheduleManager.instance.GetTodayLeftMealTime(System.DateTime.Now);
        // The change in today's remaining meal slots adds the rest: if 2 slots were left at save
        // and 1 is left now, 1 more round is added, giving 4 after one crossed day.
        elapsedMealTimes += (leftMealTimesAtLastSave - leftMealTimesNow);

        //최대치 이상은 급식못줌??
        elapsedMealTimes = Mathf.Clamp(elapsedMealTimes, 0, MAX_MEALTIME);
        

        // After clamping to 0..MAX_MEALTIME, 30 becomes 21 and a negative count becomes 0, in
        // which case nothing is fed.
        if ( elapsedMealTimes > 0 )
        {
            bMealComplete = true;

            foreach (var cage in CageManager.instance.CageArray)
            {
                // Only cages with at least one teacher are fed, and only their normal animals; the
                // popup flag is raised when any such cage exists.
                if (cage.GetTeacherAnimalNum() > 0)
                {
                    bOpenPopupUI = true;
                    AnimalStat[] animalStats = cage.GetNormalAnimalStats();
                    // Round i == 0 feeds only animals whose last meal was 3 hours or more before
                    // the first meal slot after the save. Every meal given adds to
                    // totalConsumedMeal.
                    for (int i = 0; i < elapsedMealTimes; i++)
                    {
                        foreach (var animal in animalStats)
                        {
                            System.DateTime mealTime;
                            if (i == 0)
                            {
                                mealTime = ScheduleManager.instance.GetNextMealTimeFromLastSaveTime(TimeChecker.instance.GetLastSavedTime());
                                //맨 첫줄은 선생님과 관리실에서 라스트 세이브 타임을 확인해주면서 
                                //GetNextMealTimeFromLastSaveTime에서 마지막 주기에 밥을 줄지 선생님이 주고에서 판단이 안났던(이전 밥 먹은 시간도 정보도없었으면) 동물을 하나만 잡아서 체크해줌...
                                //그게 다른 동물일 수 있어서 동물 자체의 밥 먹은 시간을 체크해줘서 계속 밥을 챙겨준 동물이면 밥을 주지 않는함수...
                                if ((mealTime - animal.data.lastMealTime).TotalSeconds < 10800) //3 hours = 3 * 3600
                                    continue;
                            }
                            else
                            {
                                // Later rounds step from each animal's own lastMealTime, which the
                                // previous round advanced, so every round moves that animal one
                                // meal slot forward; an animal skipped in round 0 steps from its
                                // older time.
                                mealTime = ScheduleManager.instance.GetNextMealTime(animal.data.lastMealTime);
                            }

                            string mealKey = ResourceManager.instance.SelectOneMeal();
                            if (mealKey != null)
                            {
                                ResourceManager.instance.MinusMeal(mealKey, 1);
                                animal.EatMealByTeacher(mealKey);
                                animal.data.lastMealTime = mealTime;
                                totalConsumedMeal++;
                            }
                            else
                            { //밥 없을때 기존 %로 컨트롤...
                                bMealComplete = false;
                                // The break leaves only the animal loop; the next round and the
                                // next cage still call SelectOneMeal again, and bMealComplete
                                // stays false.
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    IEnumerator CheckAndGiveMealOnPlay()
    {
        while (true)
        {
            yield return new WaitForSeconds(3.0f);

            // Each pass is skipped while the giveMealOnPlay setting is off or dance time is
            // running.
            if (SettingMenuUIController.instance.giveMealOnPlay && DanceTimeManager.instance.GetCurrentDanceState() != DanceTimeManager.danceState.danceTime)
            {
                //모든 케이지별, 선생님별, 급식 배고픔 체크...
                foreach (Cage currentCage in CageManager.instance.CageArray)
                {
                    //선생님 체크
                    if (currentCage.GetTeacherAnimalNum() > 0)
                    {
                        AnimalStat[] animalStats = currentCage.GetNormalAnimalStats();
                        foreach (AnimalStat animalStat in animalStats)
                        {
                            // Only animals with a meal condition other than none and no running
                            // sequence are fed.
                            if (animalStat.GetCurrentMealCondition() != MealCondition.none)
                            {
                                AnimalController selectedAnimalController = animalStat.GetComponent<AnimalController>();
                                if (!selectedAnimalController.OnGoingSequence)
                                {
                                    //급식 줄 선생님 선택
                                    AnimalController[] teacherControllers = currentCage.GetTeacherAnimalControllers();
                                    // The Where filter is lazy, so Count and ElementAt each re-run
                                    // it; Random.Range with ints excludes the upper bound, so with
                                    // 3 idle teachers the index is 0, 1 or 2.
                                    var NoneOnGoingSequenceTeacherControllers = teacherControllers.Where(
                                         (controller) => { return !controller.OnGoingSequence; }
                                         );
                                    int controllerCount = NoneOnGoingSequenceTeacherControllers.Count();
                                    if (controllerCount > 0)
                                    {
                                        AnimalController selectedTeacherCotroller = NoneOnGoingSequenceTeacherControllers.ElementAt(Random.Range(0, controllerCount));

                                        string mealKey = ResourceManager.instance.SelectOneMeal();
                                        if (mealKey != null)
                                        {
                                            ResourceManager.instance.MinusMeal(mealKey, 1);
                                            // The feeding runs as its own coroutine on this
                                            // manager, and the pass pauses 3 seconds after each
                                            // meal handed out.
                                            StartCoroutine(selectedTeacherCotroller.GiveMealToAnimal(selectedAnimalController, mealKey));
                                            yield return new WaitForSeconds(3.0f);
                                        }
                                        else
                                        {
                                            // Without meals the chosen teacher shows a talk
                                            // balloon and the pass pauses 10 seconds before moving
                                            // on to the next animal.
                                            var talkBalloon = selectedTeacherCotroller.GetComponent<AnimalFXrender>().animalCommonObjectHolder.talkBalloonUI;
                                            talkBalloon.Open(TextHelper.GetText("cantGiveMeal_noMeal"));
                                            yield return new WaitForSeconds(10.0f);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
