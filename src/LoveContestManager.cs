using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Love contest: on the beat a sign is shown, each pet answers with the matching button and moves
/// toward the goal by its love score; the sequence ends when a pet reaches the goal or the music
/// ends, and pets are ranked by their points.
/// </summary>
public class LoveContestManager : MonoBehaviour
{
    public static LoveContestManager instance;

    /// <summary>
    /// The goal is this many answers at the entrants' average love score, and one answer earns at
    /// most goal / multiplier.
    /// </summary>
    public static float static_Goalpoint_multiplier = 8f;
    static string static_music = "BGM_loveContest";
    static float static_bitOffset = 1.0f;
    static float static_bitInterval = 0.5f;
    // A new sign every 8 beats (4 s), which leaves time for the slowest answer and its result.
    static int static_bitsPerProblem = 8;
    static int static_bossClassLevel = 3;

    public Caltaren caltaRen;
    /// <summary>Start of each lane; lane 0 is the user's, the last lane the boss's.</summary>
    public Transform[] startPositions;
    public Transform goalPosition;
    public Sprite[] answerSpriteList;
    public Sprite sprite_O;
    public Sprite sprite_X;
    public Image problemImage;
    public Text resultText;

    [HideInInspector] public int currentAnswer;
    [HideInInspector] public float currentAnswerTime;

    public int answerNum
    {
        get { return answerSpriteList.Length; }
    }

    ContestState contestState = ContestState.ready;
    List<LoveContestMover> movers = new List<LoveContestMover>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        List<GameObject> pets = ContestRound.SpawnLanes(ContestType.love, startPositions, static_bossClassLevel);

        float loveScoreSum = 0;
        foreach (GameObject pet in pets) loveScoreSum += pet.GetComponent<AnimalStat>().data.loveScore;
        float goalPoint = static_Goalpoint_multiplier * loveScoreSum / pets.Count;

        for (int i = 0; i < pets.Count; i++)
        {
            pets[i].transform.SetParent(startPositions[i]);
            pets[i].transform.localPosition = Vector3.zero;
            LoveContestMover mover = pets[i].AddComponent<LoveContestMover>();
            mover.Init(i == 0, goalPoint, goalPosition.position, sprite_O, sprite_X);
            movers.Add(mover);
        }
        LoveContesPointGuageUIController.instance.Init(goalPoint);
        problemImage.enabled = false;

        caltaRen.bitEvent += OnBit;
        caltaRen.musicEnd += ResumeContestSequence;

        StartCoroutine(ContestSequence());
    }

    IEnumerator ContestSequence()
    {
        yield return ContestRound.CountDown();

        contestState = ContestState.play;
        ContestUIController.instance.SetTeacherTalk(true);
        caltaRen.StartMusicAndBit(static_music, static_bitOffset, static_bitInterval);

        yield return new WaitForSeconds(1f);
        ContestUIController.instance.CloseImageText();
        ContestUIController.instance.CloseCounDownUI();

        // ResumeContestSequence ends the play: a pet reached the goal, or the music ended.
        yield return new WaitWhile(() => contestState == ContestState.play);

        // Ranked the moment play ends, so answers landing later do not change it. More points is better.
        int place = ContestRound.Rank("loveContest", movers.ConvertAll(m => m.point_current));

        caltaRen.EndMusicAndBit();
        problemImage.enabled = false;
        LoveContestBtnUIController.instance.SetBtnsInteractable(false);
        ContestUIController.instance.SetTeacherTalk(false);

        yield return ContestRound.Finish();
        ContestRound.ShowResult(resultText, place);
    }

    /// <summary>Every beat the pets dance; every static_bitsPerProblem beats a new sign is asked.</summary>
    void OnBit(int bitNum)
    {
        if (contestState != ContestState.play) return;

        foreach (LoveContestMover mover in movers) mover.GetComponent<AnimalMovement>().ToRhythm();

        if (bitNum % static_bitsPerProblem == 0)
        {
            currentAnswer = Random.Range(0, answerNum);
            currentAnswerTime = caltaRen.GetCurrentPlayTime();
            problemImage.enabled = true;
            problemImage.sprite = answerSpriteList[currentAnswer];
            if (!ContestManager.instance.autoMode) LoveContestBtnUIController.instance.SetBtnsInteractable(true);
            foreach (LoveContestMover mover in movers) mover.Turn_Problem();
        }
    }

    public void ResumeContestSequence()
    {
        if (contestState == ContestState.play) contestState = ContestState.end;
    }
}
