using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The round flow the contest managers share: the countdown at the start; the place, the finish and the result at the end.</summary>
public static class ContestRound
{
    /// <summary>
    /// One pet a lane: the user's chosen pet at the first position, then NPCs from the contest's tables, a random
    /// class below the boss's in each lane but the last, which is the boss's.
    /// </summary>
    public static List<GameObject> SpawnLanes(ContestType contestType, Transform[] positions, int bossClassLevel)
    {
        ContestManager cm = ContestManager.instance;
        cm.InitContestNpcData(contestType, cm.CurrentContestLevel);
        cm.userRewardSelectAnimal = cm.contestAnimalDatas[0].animalType;

        List<GameObject> pets = new List<GameObject>();
        pets.Add(cm.SpawnUserAnimal(cm.contestAnimalDatas[0], positions[0].position));
        for (int i = 1; i < positions.Length; i++)
        {
            int classLevel = i == positions.Length - 1 ? bossClassLevel : Random.Range(0, bossClassLevel);
            pets.Add(cm.SpawnNPCAnimal(classLevel, positions[i].position));
        }
        return pets;
    }

    /// <summary>3-2-1 countdown, then the "start" image (the contest closes both a second later).</summary>
    public static IEnumerator CountDown()
    {
        ContestUIController.instance.OpenCounDownUI();
        for (int i = 3; i > 0; i--)
        {
            ContestUIController.instance.SetCountDown(i);
            yield return new WaitForSeconds(1f);
        }
        ContestUIController.instance.OpenImageText(ImageTextType.start);
    }

    /// <summary>
    /// Sets and returns the user's place from the scores (user first, boss last; more is better, a tie goes to
    /// the user) and winBoss (the boss is not ahead of the user).
    /// </summary>
    public static int Rank(string contestName, IList<float> scores)
    {
        int place = 1;
        for (int i = 1; i < scores.Count; i++)
        {
            if (scores[i] > scores[0]) place++;
        }
        ContestManager.instance.CurrentContestResult = place;
        ContestManager.instance.winBoss = scores[scores.Count - 1] <= scores[0];
        Debug.Log(contestName + " result: " + place + " winBoss: " + ContestManager.instance.winBoss);
        return place;
    }

    /// <summary>The "finish" image for 2 s.</summary>
    public static IEnumerator Finish()
    {
        ContestUIController.instance.OpenCounDownUI();
        ContestUIController.instance.OpenImageText(ImageTextType.finish);
        yield return new WaitForSeconds(2f);
        ContestUIController.instance.CloseImageText();
        ContestUIController.instance.CloseCounDownUI();
    }

    /// <summary>Shows the place and opens the contest result UI.</summary>
    public static void ShowResult(Text resultText, int place)
    {
        resultText.text = place.ToString();
        ContestUIController.instance.OpenContestUI();
    }
}
