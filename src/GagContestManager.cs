using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gag contest: the pets do their gags on stage together. Every laugh beat the audience fills each pet's meter by
/// its gag score, and each tap of the gag button (the player's, or in auto mode and for rivals a simulated one)
/// adds a share of it. Pets are ranked by their meters when time is up.
/// </summary>
public class GagContestManager : MonoBehaviour
{
    public static GagContestManager instance;

    /// <summary>Position 0 is the user's pet, the last one the boss's.</summary>
    public Transform[] animalPositions;
    /// <summary>One meter per position.</summary>
    public ContestMeter[] contestMeters;
    public Button gagBtn;
    public Text resultText;

    public ContestState contestState = ContestState.ready;

    static float static_playTime = 15f;
    static float static_laughInterval = 1f;
    // A tap earns this share of the pet's gag score.
    static float static_tapShare = 0.2f;
    static int static_bossClassLevel = 3;
    // Rival tap intervals (min, max) by contest level; levels past the end use the last row.
    static float[,] static_NPC_tapTime = { { 0.45f, 0.55f }, { 0.4f, 0.5f }, { 0.35f, 0.45f }, { 0.3f, 0.4f } };
    static float[] auto_tapTime = { 0.3f, 0.45f };
    static float[] auto_tapTime_teacher = { 0.2f, 0.3f };

    List<GameObject> pets;

    void Awake()
    {
        instance = this;
        gagBtn.onClick.AddListener(GagTouched);
    }

    void Start()
    {
        pets = ContestRound.SpawnLanes(ContestType.gag, animalPositions, static_bossClassLevel);

        // The gauge is full when the best gagster is laughed at every beat and tapped 5 times a second.
        float maxGagScore = 0;
        foreach (GameObject pet in pets) maxGagScore = Mathf.Max(maxGagScore, pet.GetComponent<AnimalStat>().data.gagScore);
        float maxPoint = maxGagScore * static_playTime * (1 / static_laughInterval + 5 * static_tapShare);

        for (int i = 0; i < pets.Count; i++)
        {
            pets[i].transform.SetParent(animalPositions[i]);
            pets[i].transform.localPosition = Vector3.zero;
            contestMeters[i].Init(pets[i].GetComponent<AnimalStat>().data.gagScore, maxPoint);
        }
        gagBtn.interactable = false;

        StartCoroutine(ContestSequence());
    }

    /// <summary>The gag button: the user's pet pulls a face and earns a tap (not in auto mode).</summary>
    public void GagTouched()
    {
        if (contestState == ContestState.play && !ContestManager.instance.autoMode) Tap(0);
    }

    void Tap(int index)
    {
        pets[index].GetComponent<AnimalMovement>().ToGag(static_tapShare);
        contestMeters[index].AddPoint((float)pets[index].GetComponent<AnimalStat>().data.gagScore * static_tapShare);
        if (index == 0) SoundManager.instance.PlayFx("fx_animalJump", 0.8f);
    }

    IEnumerator TapSimulation(int index, float minTime, float maxTime)
    {
        while (contestState == ContestState.play)
        {
            Tap(index);
            yield return new WaitForSeconds(Random.Range(minTime, maxTime));
        }
    }

    IEnumerator ContestSequence()
    {
        yield return ContestRound.CountDown();

        contestState = ContestState.play;
        ContestUIController.instance.SetTeacherTalk(true);
        foreach (GameObject pet in pets) pet.GetComponent<AnimalMovement>().ToGag(static_playTime);

        int level = Mathf.Clamp((int)ContestManager.instance.CurrentContestLevel, 0, static_NPC_tapTime.GetLength(0) - 1);
        for (int i = 1; i < pets.Count; i++) StartCoroutine(TapSimulation(i, static_NPC_tapTime[level, 0], static_NPC_tapTime[level, 1]));
        if (ContestManager.instance.autoMode)
        {
            float[] tapTime = ContestManager.instance.hasTeacher ? auto_tapTime_teacher : auto_tapTime;
            StartCoroutine(TapSimulation(0, tapTime[0], tapTime[1]));
        }
        else gagBtn.interactable = true;

        yield return new WaitForSeconds(1f);
        ContestUIController.instance.CloseImageText();
        ContestUIController.instance.CloseCounDownUI();

        for (float time = 1f; time < static_playTime; time += static_laughInterval)
        {
            yield return new WaitForSeconds(static_laughInterval);
            foreach (ContestMeter meter in contestMeters) meter.AddDefaultPoint();
        }

        contestState = ContestState.end;
        gagBtn.interactable = false;
        foreach (GameObject pet in pets) pet.GetComponent<AnimalMovement>().ToIdle();
        ContestUIController.instance.SetTeacherTalk(false);

        // More points is better.
        int place = ContestRound.Rank("gagContest", System.Array.ConvertAll(contestMeters, m => m.currentPoint));
        yield return ContestRound.Finish();
        ContestRound.ShowResult(resultText, place);
    }
}
