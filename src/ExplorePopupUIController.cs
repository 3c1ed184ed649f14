using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs one exploration: pays the field's gold and an explore ticket, shows the chosen animal
/// exploring step by step (each step waits for a tap or the back key), then the animal it met,
/// whose card is the reward; the explorer earns the field's animal exp.
/// </summary>
public class ExplorePopupUIController : MonoBehaviour
{
    public static ExplorePopupUIController instance;

    public GameObject exploreUI;
    public Text fieldNameText;
    public GameObject moveNextGuide;
    public ExploreAnimalSlot explorerSlot;
    public ExploreAnimalSlot foundAnimalSlot;

    public static int EXPLORE_STEP_NUM = 3;

    [HideInInspector]
    public bool isOngoingExploreEvent = false;

    FieldData fieldData;
    AnimalStat explorer;
    bool moveNextTouched = false;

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

    /// <summary>Starts exploring the field with the animal picked in SelectAnimalUIController.</summary>
    public void Open(FieldData data)
    {
        fieldData = data;
        explorer = SelectAnimalUIController.instance.selectedAnimal[0];

        ResourceManager.instance.spendGold(data.price);
        TicketManager.instance.scheduleTicketData["explore"].UseTicket();

        exploreUI.SetActive(true);
        fieldNameText.text = TextHelper.GetText((string)data.key);
        foundAnimalSlot.CloseSlot();
        explorerSlot.gameObject.SetActive(true);
        explorerSlot.SpawnAnimal(explorer.data.animalType, explorer.data);

        StartCoroutine(ExploreSequence());
    }

    /// <summary>A tap (or the back key) moves the exploration on to its next step.</summary>
    public void MoveNextTouched()
    {
        moveNextTouched = true;
    }

    IEnumerator WaitMoveNext()
    {
        moveNextTouched = false;
        moveNextGuide.SetActive(true);
        yield return new WaitUntil(() => moveNextTouched);
        moveNextGuide.SetActive(false);
    }

    IEnumerator ExploreSequence()
    {
        isOngoingExploreEvent = true;
        for (int step = 1; step <= EXPLORE_STEP_NUM; step++)
        {
            explorerSlot.animalMovement.ToPop();
            explorerSlot.OpenTalkBalloon(TextHelper.GetRandomText("explore_step" + step, TextHelper.GetText((string)fieldData.key)));
            yield return StartCoroutine(WaitMoveNext());
        }
        explorerSlot.CloseTalkBalloon();

        AnimalType foundAnimal = PickFoundAnimal();
        foundAnimalSlot.gameObject.SetActive(true);
        foundAnimalSlot.SpawnAnimal(foundAnimal, null);
        foundAnimalSlot.OpenTalkBalloon(TextHelper.GetText("exploreFound", TextHelper.GetText(foundAnimal.ToString())));
        Debug.Log("Explore " + fieldData.key + ": met " + foundAnimal);
        yield return StartCoroutine(WaitMoveNext());
        isOngoingExploreEvent = false;

        explorer.AddAnimalExp(fieldData.animalExp);
        AchievementManager.instance.ExploreProgress[(string)fieldData.key] = true;

        RewardBox rewardBox = new RewardBox();
        rewardBox.key = "explore_" + (string)fieldData.key;
        rewardBox.card.Add(foundAnimal, 1);
        RewardBoxRenderUIController.instance.StartRenderReward(rewardBox, Close);
    }

    /// <summary>One of the animals of the field's tier, at random.</summary>
    AnimalType PickFoundAnimal()
    {
        List<AnimalType> candidates = (from animal in GameDataManager.Instance.gameData.animalBaseStatTable
                                       where animal.Value.tier == fieldData.tier
                                       select animal.Key).ToList();
        return candidates[Random.Range(0, candidates.Count)];
    }

    public void Close()
    {
        explorerSlot.CloseTalkBalloon();
        foundAnimalSlot.CloseTalkBalloon();
        exploreUI.SetActive(false);
        GameManager.instance.BackUpSave(SaveLoadManager.SaveReason.AutoSave);
    }
}
