using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Weight contest: each team of two pets jumps on its scale, taps make the user's pets jump, and
/// teams are ranked by the weight their scale shows when time is up.
/// </summary>
public class WeightContestManager : MonoBehaviour
{
    public static WeightContestManager instance;

    /// <summary>Scale 0 is the user's; the last scale holds the boss team.</summary>
    public ScaleController[] scales;
    public Text resultText;

    public ContestState constestState = ContestState.ready;

    static float static_playTime = 15f;
    // NPC jump intervals (min, max) by contest level; levels past the end use the last row.
    static float[,] static_NPC_jumpTime = { { 0.35f, 0.55f }, { 0.3f, 0.45f }, { 0.25f, 0.4f }, { 0.2f, 0.3f } };
    // In auto mode each user jump counts as 7 touches (10 with a teacher), so the pace is slow.
    static float auto_jumpMinTime = 0.9f;
    static float auto_jumpMaxTime = 1.3f;
    // Class levels of the two NPCs on a normal rival scale and on the boss scale.
    static int[] static_rivalClassLevels = { 0, 1 };
    static int[] static_bossClassLevels = { 2, 3 };

    bool[] jumpSimulated;
    bool started;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        ContestManager cm = ContestManager.instance;
        cm.InitContestNpcData(ContestType.weight, cm.CurrentContestLevel);
        cm.userRewardSelectAnimal = cm.contestAnimalDatas[0].animalType;

        SetPet(cm.SpawnUserAnimal(cm.contestAnimalDatas[0], scales[0].LeftAnimalPosition.position), scales[0].LeftAnimalPosition);
        SetPet(cm.SpawnUserAnimal(cm.contestAnimalDatas[1], scales[0].RightAnimalPosition.position), scales[0].RightAnimalPosition);
        scales[0].SetUserMark(true);

        for (int i = 1; i < scales.Length; i++)
        {
            int[] classLevels = i == scales.Length - 1 ? static_bossClassLevels : static_rivalClassLevels;
            SetPet(cm.SpawnNPCAnimal(classLevels[0], scales[i].LeftAnimalPosition.position), scales[i].LeftAnimalPosition);
            SetPet(cm.SpawnNPCAnimal(classLevels[1], scales[i].RightAnimalPosition.position), scales[i].RightAnimalPosition);
            scales[i].SetUserMark(false);
        }

        jumpSimulated = new bool[scales.Length];
        constestState = ContestState.ready;

        // The player may tap to practise jumping until the "tap to start" prompt is touched.
        if (cm.autoMode)
            StartCoroutine(PlaySequence());
        else
            MoveNextUIController.instance.Open();
    }

    void SetPet(GameObject pet, Transform position)
    {
        pet.transform.SetParent(position);
        pet.transform.localPosition = Vector3.zero;
    }

    /// <summary>A tap on the screen makes the user's pets jump (not in auto mode).</summary>
    public void Touched()
    {
        if (!ContestManager.instance.autoMode) scales[0].JumpAnimal();
    }

    public void MoveNextTouched()
    {
        if (!started) StartCoroutine(PlaySequence());
    }

    IEnumerator PlaySequence()
    {
        started = true;
        yield return ContestRound.CountDown();

        constestState = ContestState.play;
        ContestUIController.instance.SetTeacherTalk(true);

        int level = Mathf.Clamp((int)ContestManager.instance.CurrentContestLevel, 0, static_NPC_jumpTime.GetLength(0) - 1);
        for (int i = 0; i < scales.Length; i++)
        {
            scales[i].SetTouchAccumulator();
            scales[i].StartUpdateUI();
            if (i > 0)
            {
                scales[i].StartJumpSimulation(static_NPC_jumpTime[level, 0], static_NPC_jumpTime[level, 1]);
                jumpSimulated[i] = true;
            }
            else if (ContestManager.instance.autoMode)
            {
                scales[i].StartJumpSimulation(auto_jumpMinTime, auto_jumpMaxTime);
                jumpSimulated[i] = true;
            }
        }

        yield return new WaitForSeconds(1f);
        ContestUIController.instance.CloseImageText();
        ContestUIController.instance.CloseCounDownUI();

        yield return new WaitForSeconds(static_playTime - 1f);

        constestState = ContestState.end;
        for (int i = 0; i < scales.Length; i++)
        {
            scales[i].StopUpdateUI();
            if (jumpSimulated[i]) scales[i].StopJumpSimulation();
        }
        ContestUIController.instance.SetTeacherTalk(false);

        yield return ContestRound.Finish();

        // Heavier is better.
        int place = ContestRound.Rank("weightContest", System.Array.ConvertAll(scales, s => s.weightSum));
        ContestRound.ShowResult(resultText, place);
    }
}
