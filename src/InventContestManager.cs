using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Invent contest: the pets invent and fill their meters by their invent score while bees fly at
/// the user's pet (tap them away) and sting the rivals at random; a stung pet cries and earns
/// nothing for a while. Pets are ranked by their meters when time is up.
/// </summary>
public class InventContestManager : MonoBehaviour
{
    public static InventContestManager instance;

    /// <summary>Position 0 is the user's pet, the last one the boss's.</summary>
    public Transform[] animalPositions;
    /// <summary>One meter per position.</summary>
    public ContestMeter[] contestMeters;
    public Text resultText;

    static float static_playTime = 20f;
    static float static_pointInterval = 0.5f;
    // As long as BumpMark's crying.
    static float static_cryTime = 2f;
    static int static_bossClassLevel = 3;
    // Bee spawn interval and speed by contest level; levels past the end use the last entry.
    static float[] static_beeSpawnTime = { 2.0f, 1.7f, 1.4f, 1.2f };
    static float[] static_beeSpeed = { 1.0f, 1.15f, 1.3f, 1.45f };

    List<GameObject> pets;
    bool beesSpawned;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        pets = ContestRound.SpawnLanes(ContestType.invent, animalPositions, static_bossClassLevel);

        // The gauge is full when the best inventor earns for the whole time without a sting.
        float maxInventScore = 0;
        foreach (GameObject pet in pets) maxInventScore = Mathf.Max(maxInventScore, pet.GetComponent<AnimalStat>().data.inventScore);

        for (int i = 0; i < pets.Count; i++)
        {
            pets[i].transform.SetParent(animalPositions[i]);
            pets[i].transform.localPosition = Vector3.zero;
            contestMeters[i].Init(pets[i].GetComponent<AnimalStat>().data.inventScore * static_pointInterval, maxInventScore * static_playTime);
        }
        BeeManager.instance.target = pets[0].transform;

        StartCoroutine(ContestSequence());
    }

    int LevelIndex(int length)
    {
        return Mathf.Clamp((int)ContestManager.instance.CurrentContestLevel, 0, length - 1);
    }

    public float GetCurrentLevelBeeSpawnTime()
    {
        return static_beeSpawnTime[LevelIndex(static_beeSpawnTime.Length)];
    }

    public float GetCurrentLevelBeeSpeed()
    {
        return static_beeSpeed[LevelIndex(static_beeSpeed.Length)];
    }

    IEnumerator ContestSequence()
    {
        yield return ContestRound.CountDown();

        ContestUIController.instance.SetTeacherTalk(true);
        foreach (GameObject pet in pets) pet.GetComponent<AnimalMovement>().ToInvent(static_playTime);

        // Rivals are stung at random. The user's pet meets real bees, or in auto mode the same
        // random stings, which a teacher keeps away.
        for (int i = 1; i < pets.Count; i++) pets[i].GetComponent<BumpMark>().Start_BeeStingAI();
        if (!ContestManager.instance.autoMode)
        {
            BeeManager.instance.Start_spawnBees();
            beesSpawned = true;
        }
        else if (!ContestManager.instance.hasTeacher)
        {
            pets[0].GetComponent<BumpMark>().Start_BeeStingAI();
        }

        yield return new WaitForSeconds(1f);
        ContestUIController.instance.CloseImageText();
        ContestUIController.instance.CloseCounDownUI();

        // A new bump mark means a sting: that pet cries and earns nothing for static_cryTime.
        int[] bumpNums = new int[pets.Count];
        float[] cryEndTimes = new float[pets.Count];
        float playEndTime = Time.time + static_playTime - 1f;
        while (Time.time < playEndTime)
        {
            yield return new WaitForSeconds(static_pointInterval);
            for (int i = 0; i < pets.Count; i++)
            {
                int bumpNum = CountBumps(pets[i].GetComponent<BumpMark>());
                if (bumpNum > bumpNums[i]) cryEndTimes[i] = Time.time + static_cryTime;
                bumpNums[i] = bumpNum;
                if (Time.time >= cryEndTimes[i]) contestMeters[i].AddDefaultPoint();
            }
        }

        if (beesSpawned) BeeManager.instance.Stop_spawnBees();
        foreach (GameObject pet in pets)
        {
            BumpMark bumpMark = pet.GetComponent<BumpMark>();
            bumpMark.End_BeeStingAI();
            bumpMark.EndBeeStingAction();
            pet.GetComponent<AnimalMovement>().ToIdle();
        }
        ContestUIController.instance.SetTeacherTalk(false);

        // More points is better.
        int place = ContestRound.Rank("inventContest", System.Array.ConvertAll(contestMeters, m => m.currentPoint));
        yield return ContestRound.Finish();
        ContestRound.ShowResult(resultText, place);
    }

    int CountBumps(BumpMark bumpMark)
    {
        int num = 0;
        foreach (GameObject mark in bumpMark.bumpMark)
        {
            if (mark.activeSelf) num++;
        }
        return num;
    }
}
