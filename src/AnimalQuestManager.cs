/*
 * Creates random quests for animals in the garden currently shown. A coroutine started in Start
 * calls CheckReady every checkTime seconds. CheckReady checks the quest cap, rolls against
 * questMakeRatio, then picks a random eligible normal animal from the current cage.
 * MakeRandomAnimalQuest and MakeAnimalQuest then choose a goal type, build the UI slot and attach
 * the quest. The private ongoing-quest counter changes only through AddOnGoingQuest and
 * RemoveOnGoingQuest.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;


//quest maker

public class AnimalQuestManager : MonoBehaviour
{
    public static AnimalQuestManager Instance = null;
    private int onGoingQuest;
    /// <summary>
    /// Shared cap: while the main quest is not closed, it takes one of these slots too (see
    /// IsAnimalQuestEnable).
    /// </summary>
    private int onGoingQuestMax = 3;

    private float checkTime = 5;
    /// <summary>
    /// Chance per check; at one check every 5 s, 0.01 gives on average one new quest per 500 s
    /// while the cap allows it.
    /// </summary>
    private float questMakeRatio = 0.01f;


    private List<AnimalStat> availableAnimal = new List<AnimalStat>();

    #region art

    public GameObject AnimalQuestSlotPrefab;

    public Transform AnimalQuestUIParent;

    #endregion art
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(this);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Timer());
    }



    public void AddOnGoingQuest()
    {
        onGoingQuest++;
        // The counter is incremented before the check, so an over-cap call is logged but still
        // counted.
        if(onGoingQuest > onGoingQuestMax)
        {
            Debug.LogError("Too many OngoingQuest:" + onGoingQuest);
        }
    }
    public void RemoveOnGoingQuest()
    {
        onGoingQuest--;
        if (onGoingQuest < 0)
        {
            Debug.LogError("Too small OngoingQuest:" + onGoingQuest);
        }
    }
    

    public bool IsAnimalQuestEnable()
    {

        // Example: two ongoing quests with the main quest open gives 2 + 1 = 3, which is not below
        // 3, so no new quest is made.
        int mainQuestPlus =  MainQuestManager.Instance.questPhase == MainQuestPhase.close ? 0 : 1;
        return onGoingQuest + mainQuestPlus < onGoingQuestMax;
    }

    /// <summary>
    /// auto quest
    /// </summary>
    public void CheckReady()
    {
        if (IsAnimalQuestEnable())
        {
            if (UnityEngine.Random.Range(0f, 1f) < questMakeRatio)
            {


                AnimalStat[] all = CageManager.instance.GetCurrentCageNormalAnimalStats();//teacher will not help

                // Reused buffer, cleared on each roll so animals from an earlier check never carry
                // over.
                availableAnimal.Clear();
                for (int i = 0; i < all.Length; i++)
                {
                    if (all[i].IsAnimalQuestEnable())
                        availableAnimal.Add(all[i]);
                }

                if (availableAnimal.Count == 0)
                    return;

                int r = UnityEngine.Random.Range(0, availableAnimal.Count);
                MakeRandomAnimalQuest(availableAnimal[r]);

            }
        }

    }

    public void MakeRandomAnimalQuest(AnimalStat animalStat)
    {
        int r;
        if (TutorialManager.instance.finished_wholeTutorial)
            r = UnityEngine.Random.Range(0, Enum.GetNames(typeof(AnimalQuestGoalType)).Length - 1);
        else
            r = UnityEngine.Random.Range(0, 1);

        MakeAnimalQuest(animalStat, (AnimalQuestGoalType)r);

    }
    public void MakeAnimalQuest(AnimalStat animalStat, AnimalQuestGoalType questgoalType)
    {
        GameObject go = GameObject.Instantiate(AnimalQuestSlotPrefab);
        go.transform.SetParent(AnimalQuestUIParent);
        // Scale is reset after reparenting because SetParent keeps the world transform and can
        // leave the slot scaled by its new parent.
        go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);


        AnimalQuest animalQuest = animalStat.gameObject.AddComponent<AnimalQuest>();
        animalQuest.InitQuest(animalStat, go.GetComponent<AnimalQuestSlotUI>(), questgoalType);
        animalStat.SetAnimalQuest(animalQuest);

    }



    /// <summary>
    /// timer
    /// </summary>

    private IEnumerator Timer()
    {
        for (; ; )
        {

            yield return new WaitForSeconds(checkTime);

            CheckReady();
        }
    }
}
