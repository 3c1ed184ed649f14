/*
 * Adds a reward box's contents to the player's resources, requests a backup save, and then shows
 * the rewards to the player one step at a time. The StartRenderReward overloads copy the box and
 * merge any random card draws from the game data's random table into the copy. They add every
 * positive amount through ResourceManager, then build the renderReward iterator and advance it
 * once by hand. Each later step is shown only when renderNextRewardWrapper calls MoveNext again.
 * The graduation path stores its own iterator in the same field and shows a gem step and a trophy
 * step per animal. When either iterator ends, it restores the sound, hides the panel and runs the
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardBoxRenderUIController : MonoBehaviour
{
    /// <summary>
    /// Singleton reference assigned in Awake; the first instance to wake keeps it.
    /// </summary>
    public static RewardBoxRenderUIController instance;
    public GameObject CardResultUI;
    public GameObject DrawRewardGO;
    /// <summary>
    /// Set true when a reveal starts and false only after its iterator has passed its last step, so
    /// it stays true while a reveal waits for the next advance.
    /// </summary>
    public bool onGoingReward;

    public GameObject PacakgeGO;
    public GameObject CardGO;
    public GameObject SpecialInviteGO;
    public GameObject ItemsGO;
    public GameObject goldGO;
    public GameObject accountExpGO;
    public GameObject candyGO;
    public GameObject SandGlassGO;
    public GameObject GemGO;
    public GameObject CostumePartsGO;
    public Transform CostumePartParentTransform;
    public GameObject AnimalPortrateGO;
    public Image AnimalImage;
    
    public GameObject TrophyGO;

    public Image animalPortrait_card;
    public Image animalPortrait_specialInviteCard;
    public Text specialInviteAnimalName;
    public ScriptableObjectSpriteList animalPortraitList;
    public ScriptableObjectSpriteList envObjectSpriteList;
    public ScriptableObjectSpriteList itemSpriteList;
    public ScriptableObjectSpriteList shopItemList;
    public ScriptableObjectGameObjectList costumePartsGOList;
    public Text amount;

    public Text descriptionText;
    /// <summary>
    /// Iterator of the reveal now on screen, advanced only by explicit MoveNext calls. Each Start
    /// method overwrites it, so an unfinished reveal is dropped without its closing code: volume
    /// reset, ambience stop, close and callback.
    /// </summary>
    IEnumerator renderRewardCoroutine;

    /// <summary>
    /// Lower and upper bounds passed to RandomHelper.GetRandomCardResultByBundle for the regular
    /// random card draw; the special invite draw passes 1 and 1 instead.
    /// </summary>
    private ScInt CARD_BUNDLE_NUM_MIN = 3;
    private ScInt CARD_BUNDLE_NUM_MAX = 6;
    /// <summary>
    /// A duplicate destroys only this component through Destroy(this), not its GameObject, and
    /// leaves the existing instance in place.
    /// </summary>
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


    /// <summary>
    /// Builds a RewardBox holding only cards, gold, account exp and candy; every other field keeps
    /// whatever a new RewardBox starts with.
    /// </summary>
    public void StartRenderReward(Dictionary<AnimalType, ScInt> drawResult, int goldNum, int AccountExpNum, int candy, Action afterFunc)
    {
        RewardBox rewardBox = new RewardBox();
        rewardBox.card = drawResult;
        rewardBox.gold = goldNum;
        rewardBox.accountExp = AccountExpNum;
        rewardBox.candy = candy;
        StartRenderReward(rewardBox, afterFunc);
    }

    /// <summary>
    /// Works on a copy: scalar fields are copied, and each dictionary is rebuilt with new
    /// Dictionary(...). Merging random draws into the copy therefore never changes the caller's
    /// box.
    /// </summary>
    public void StartRenderReward(RewardBox rewardBoxOrigin, Action afterFunc)
    {
        RewardBox rewardBox = new RewardBox();
        rewardBox.playOpenScene = rewardBoxOrigin.playOpenScene;
        rewardBox.accountExp = rewardBoxOrigin.accountExp;
        rewardBox.candy = rewardBoxOrigin.candy;
        rewardBox.gem = rewardBoxOrigin.gem;
        rewardBox.gold = rewardBoxOrigin.gold;
        rewardBox.key = rewardBoxOrigin.key;
        rewardBox.randomCard = rewardBoxOrigin.randomCard;
        rewardBox.randomSpecialinviteCard = rewardBoxOrigin.randomSpecialinviteCard;
        rewardBox.sandglass = rewardBoxOrigin.sandglass;
        rewardBox.snack = new Dictionary<ScString, ScInt>(rewardBoxOrigin.snack);
        rewardBox.envObject = new Dictionary<ScString, ScInt>(rewardBoxOrigin.envObject);
        rewardBox.card = new Dictionary<AnimalType, ScInt>(rewardBoxOrigin.card);
        rewardBox.specialInvitecard = new Dictionary<AnimalType, ScInt>(rewardBoxOrigin.specialInvitecard);
        rewardBox.costumeParts = new Dictionary<ScString, ScInt>(rewardBoxOrigin.costumeParts);
        rewardBox.costumeSets = new Dictionary<ScString, ScInt>(rewardBoxOrigin.costumeSets);

        // The string "none" means no random draw. A key missing from randomRewardBoxTable is only
        // logged, and the box goes on without the extra cards.
        if (rewardBox.randomCard != "none")
        {
            if (GameDataManager.Instance.gameData.randomRewardBoxTable.ContainsKey(rewardBox.randomCard)) //랜덤 카드 추가
            {
                // Draws cards from the table entry and merges them into the fixed cards. If the
                // box holds animal A ×2 and the draw gives A ×1 and B ×3, the result is A ×3 and B
                // ×3.
                var randomCardResult = RandomHelper.GetRandomCardResultByBundle(GameDataManager.Instance.gameData.randomRewardBoxTable[rewardBox.randomCard], CARD_BUNDLE_NUM_MIN, CARD_BUNDLE_NUM_MAX);
                foreach (var item in randomCardResult)
                {
                    if (rewardBox.card.ContainsKey(item.Key))
                    {
                        rewardBox.card[item.Key] += item.Value;

                    }
                    else
                    {
                        rewardBox.card.Add(item.Key, item.Value);
                    }
                }
            }
            else
            {
                Debug.Log("randomRewardBoxTable에서 다음 키를 찾을수가 없습니다.   " + rewardBox.randomCard);
            }

        }
        if (rewardBox.randomSpecialinviteCard != "none")
        {
            if (GameDataManager.Instance.gameData.randomRewardBoxTable.ContainsKey(rewardBox.randomSpecialinviteCard)) //랜덤 카드 추가
            {
                // Same merge as the regular draw, but with bounds of 1 and 1, and the results go
                // into the special invite card dictionary.
                var randomCardResult = RandomHelper.GetRandomCardResultByBundle(GameDataManager.Instance.gameData.randomRewardBoxTable[rewardBox.randomSpecialinviteCard], 1, 1);
                foreach (var item in randomCardResult)
                {
                    if (rewardBox.specialInvitecard.ContainsKey(item.Key))
                    {
                        rewardBox.specialInvitecard[item.Key] += item.Value;

                    }
                    else
                    {
                        rewardBox.specialInvitecard.Add(item.Key, item.Value);
                    }
                }
            }
            else
            {
                Debug.Log("randomRewardBoxTable에서 다음 키를 찾을수가 없습니다.   " + rewardBox.randomSpecialinviteCard);
            }

        }
        // Only entries with a positive count reach the inventory. An existing animal's count is
        // increased, and a new animal gets a new entry. The reveal loops skip the same
        // non-positive entries.
        if (rewardBox.card.Count > 0)
        {
            foreach (var item in rewardBox.card)
            {
                if (item.Value > 0)
                {
                    if (ResourceManager.instance.animalCardInven.ContainsKey(item.Key))
                    {
                        ResourceManager.instance.animalCardInven[item.Key] += item.Value;
                    }
                    else
                    {
                        ResourceManager.instance.animalCardInven.Add(item.Key, item.Value);
                    }
                }
            }
        }
        if (rewardBox.specialInvitecard.Count > 0)
        {
            foreach (var item in rewardBox.specialInvitecard)
            {
                if (item.Value > 0)
                {
                    if (ResourceManager.instance.animalSpecialInviteCardInven.ContainsKey(item.Key))
                    {
                        ResourceManager.instance.animalSpecialInviteCardInven[item.Key] += item.Value;
                    }
                    else
                    {
                        ResourceManager.instance.animalSpecialInviteCardInven.Add(item.Key, item.Value);
                    }
                }
            }
        }
        // Environment objects and snacks are granted by key through ResourceManager helpers, again
        // skipping counts of zero or less.
        if (rewardBox.envObject.Count > 0)
        {
            foreach (var item in rewardBox.envObject)
            {
                if (item.Value > 0)
                {
                    ResourceManager.instance.Add_new_ETC_EnvObject(item.Key, item.Value);
                }
            }
        }
        if (rewardBox.snack.Count > 0)
        {

            foreach (var item in rewardBox.snack)
            {
                if (item.Value > 0)
                {
                    ResourceManager.instance.AddSnack(item.Key, item.Value);
                }
            }
        }
        // Each scalar reward is granted only when greater than zero; a zero or negative amount is
        // neither granted nor shown later.
        if (rewardBox.gold > 0)
        {

            ResourceManager.instance.addMoney(rewardBox.gold);
        }
        if (rewardBox.accountExp > 0)
        {


            ResourceManager.instance.AddAccountExp(rewardBox.accountExp);
        }
        if (rewardBox.candy > 0)
        {


            ResourceManager.instance.AddETC_Item(ResourceManager.etc_item_type.activitiesCandy, rewardBox.candy);
        }
        if (rewardBox.sandglass > 0)
        {

            ResourceManager.instance.AddETC_Item(ResourceManager.etc_item_type.sandglass, rewardBox.sandglass);
        }
        if (rewardBox.gem > 0)
        {

            ResourceManager.instance.AddGem(rewardBox.gem);
            // Logs the box key next to the gem amount, both cast to string.
            Debug.Log("Gem_add:RewardBox " + (string)rewardBox.key + " " + (string)rewardBox.gem);
        }
        if (rewardBox.costumeParts.Count > 0)
        {

            foreach (var entry in rewardBox.costumeParts)
            {
                if (entry.Value > 0)
                {
                    ResourceManager.instance.Add_CostumePart(entry.Key, entry.Value);
                }
            }
        }

        // The backup save is requested after all grants and before the first reveal step is drawn.
        GameManager.instance.BackUpSave(SaveLoadManager.SaveReason.AutoSave);
        renderRewardCoroutine = renderReward(rewardBox, afterFunc);
        // This first MoveNext runs the reveal up to its first yield, so the first step appears
        // during this call; later steps wait for renderNextRewardWrapper.
        renderRewardCoroutine.MoveNext();
    }
    /// <summary>
    /// Shows the next reveal step. After the last step, one more call runs the closing code. It
    /// needs a stored iterator: before any Start call the field is null and this call throws a
    /// NullReferenceException.
    /// </summary>
    public void renderNextRewardWrapper()
    {
        renderRewardCoroutine.MoveNext();

    }
    /// <summary>
    /// Hides every reward view so that only the one chosen for the current step is visible.
    /// SpecialInviteGO is checked because a scene may leave it unassigned; the other references are
    /// used directly.
    /// </summary>
    private void CloseAllRewardObject()
    {
        PacakgeGO.SetActive(false);
        CardGO.SetActive(false);
        if (SpecialInviteGO)
        {
            SpecialInviteGO.SetActive(false);
        }
        ItemsGO.SetActive(false);
        goldGO.SetActive(false);
        accountExpGO.SetActive(false);
        candyGO.SetActive(false);
        GemGO.SetActive(false);
        CostumePartsGO.SetActive(false);
        SandGlassGO.SetActive(false);
        AnimalPortrateGO.SetActive(false);
        TrophyGO.SetActive(false);
    }
    /// <summary>
    /// Each yield return null is one on-screen step, held until the next MoveNext. The order is
    /// package opening, cards, special invites, environment objects, snacks, gold, exp, candy,
    /// sandglass, gems and costume parts, followed by cleanup.
    /// </summary>
    IEnumerator renderReward(RewardBox rewardBox, Action afterFunc)
    {
        onGoingReward = true;
        // Background music drops to 0.1 and a looping ambience plays at 0.2 while the reveal runs;
        // both are reset after the last step.
        SoundManager.instance.SetBGM_volume(0.1f);
        SoundManager.instance.PlayLoopingFx("fx_reward_embience", 0.2f);

        CardResultUI.SetActive(true);
        // DrawRewardGO starts hidden. Each step later turns it off and on again, so Unity disables
        // and re-enables it and its enable-time behaviour runs again for every reward.
        DrawRewardGO.SetActive(false);
        if (rewardBox.playOpenScene)
        {
            CloseAllRewardObject();
            PacakgeGO.SetActive(true);
            Image packageImage = PacakgeGO.GetComponent<Image>();
            // Only the part of the key before the first '#' selects the package sprite; a key
            // "abc#1" looks up "abc".
            string[] words = ((string)rewardBox.key).Split('#');
            packageImage.sprite = shopItemList.get(words[0]);

            // Three keys have their own narration. Any other key uses the generic package
            // narration filled with the key's localized text.
            if (rewardBox.key == "add_exploreTicket")
            {
                descriptionText.text = TextHelper.GetText("getExploreTicketNarration");
            }
            else if (rewardBox.key == "add_contestTicket")
            {
                descriptionText.text = TextHelper.GetText("getContestTicketNarration");
            }
            else if (rewardBox.key == "freePass")
            {
                descriptionText.text = TextHelper.GetText("getFreePassNarration");
            }
            else
            {
                descriptionText.text = TextHelper.GetText("getPackageNarration", TextHelper.GetText(rewardBox.key));
            }

            amount.text = string.Empty;
            // The opening scene is a step of its own and is skipped entirely when playOpenScene is
            // false.
            yield return null;
            PacakgeGO.SetActive(false);
        }
        if (rewardBox.card.Count > 0)
        {
            CloseAllRewardObject();
            CardGO.SetActive(true);
            descriptionText.enabled = true;
            foreach (var item in rewardBox.card)
            {
                // One step per positive card entry, with the amount shown as "X n"; the portrait
                // sprite is looked up by the enum name.
                if (item.Value > 0)
                {
                    DrawRewardGO.SetActive(false);
                    DrawRewardGO.SetActive(true);
                    SoundManager.instance.PlayFx("fx_reward_flash");
                    animalPortrait_card.sprite = animalPortraitList.get(item.Key.ToString());
                    amount.text = "X " + item.Value.ToString();
                    descriptionText.text = TextHelper.GetText("getCardNarration", TextHelper.GetText(item.Key.ToString()));
                    yield return null;
                }
            }
        }

        // A scene without the special invite view skips showing these cards; they are granted
        // all the same.
        if (rewardBox.specialInvitecard.Count > 0 && SpecialInviteGO)
        {
            CloseAllRewardObject();
            SpecialInviteGO.SetActive(true);
            descriptionText.enabled = true;
            foreach (var item in rewardBox.specialInvitecard)
            {
                if (item.Value > 0)
                {
                    DrawRewardGO.SetActive(false);
                    DrawRewardGO.SetActive(true);
                    SoundManager.instance.PlayFx("fx_reward_flash");
                    animalPortrait_specialInviteCard.sprite = animalPortraitList.get(item.Key.ToString());
                    specialInviteAnimalName.text = TextHelper.GetText(item.Key.ToString());
                    // Special invite steps show no amount; the animal's localized name goes into
                    // its own text field.
                    amount.text = string.Empty;
                    descriptionText.text = TextHelper.GetText("getSpecialInviteCardNarration", TextHelper.GetText(item.Key.ToString()));
                    yield return null;
                }
            }
        }

        if (rewardBox.envObject.Count > 0)
        {
            CloseAllRewardObject();
            ItemsGO.SetActive(true);
            foreach (var item in rewardBox.envObject)
            {
                if (item.Value > 0)
                {
                    DrawRewardGO.SetActive(false);
                    DrawRewardGO.SetActive(true);
                    SoundManager.instance.PlayFx("fx_reward_flash");
                    // The sprite comes from the environment object list by key, and the amount
                    // shows the plain count with no "X" prefix.
                    ItemsGO.GetComponent<Image>().sprite = envObjectSpriteList.get(item.Key);
                    descriptionText.enabled = true;
                    descriptionText.text = TextHelper.GetText("getEnvObjectNarration", TextHelper.GetText(item.Key));
                    amount.text = (string)item.Value;
                    yield return null;
                }
            }
        }

        if (rewardBox.snack.Count > 0)
        {
            DrawRewardGO.SetActive(false);
            DrawRewardGO.SetActive(true);
            CloseAllRewardObject();
            ItemsGO.SetActive(true);

            foreach (var item in rewardBox.snack)
            {
                if (item.Value > 0)
                {
                    DrawRewardGO.SetActive(false);
                    DrawRewardGO.SetActive(true);
                    SoundManager.instance.PlayFx("fx_reward_flash");
                    // Snacks reuse ItemsGO but take their sprite from the item sprite list.
                    ItemsGO.GetComponent<Image>().sprite = itemSpriteList.get(item.Key);
                    descriptionText.enabled = true;
                    descriptionText.text = TextHelper.GetText("getSnackNarration", TextHelper.GetText(item.Key));
                    amount.text = (string)item.Value;
                    yield return null;
                }
            }
        }

        if (rewardBox.gold > 0)
        {
            DrawRewardGO.SetActive(false);
            DrawRewardGO.SetActive(true);
            SoundManager.instance.PlayFx("fx_reward_flash");
            CloseAllRewardObject();
            goldGO.SetActive(true);
            Image goldImage = goldGO.GetComponent<Image>();
            // The gold icon grows with the amount: up to 60000 gets gold_s, up to 126000 gold_m,
            // up to 264000 gold_l, and anything more gold_xl. For example, 100000 shows gold_m.
            if (rewardBox.gold <= 60000)
            {
                goldImage.sprite = shopItemList.get("gold_s");
            }
            else if (rewardBox.gold <= 126000)
            {
                goldImage.sprite = shopItemList.get("gold_m");
            }
            else if (rewardBox.gold <= 264000)
            {
                goldImage.sprite = shopItemList.get("gold_l");
            }
            else
            {
                goldImage.sprite = shopItemList.get("gold_xl");
            }

            descriptionText.enabled = true;
            descriptionText.text = TextHelper.GetText("getGoldNarration");
            amount.text = rewardBox.gold.ToString();
            yield return null;
        }
        if (rewardBox.accountExp > 0)
        {
            DrawRewardGO.SetActive(false);
            DrawRewardGO.SetActive(true);
            SoundManager.instance.PlayFx("fx_reward_flash");
            CloseAllRewardObject();
            accountExpGO.SetActive(true);
            descriptionText.enabled = true;
            descriptionText.text = TextHelper.GetText("getEXPNarration");
            amount.text = rewardBox.accountExp.ToString();
            yield return null;
        }
        if (rewardBox.candy > 0)
        {
            DrawRewardGO.SetActive(false);
            DrawRewardGO.SetActive(true);
            SoundManager.instance.PlayFx("fx_reward_flash");
            CloseAllRewardObject();
            candyGO.SetActive(true);
            descriptionText.enabled = true;
            descriptionText.text = TextHelper.GetText("getCandyNarration");
            amount.text = rewardBox.candy.ToString();
            yield return null;
        }
        if (rewardBox.sandglass > 0)
        {
            DrawRewardGO.SetActive(false);
            DrawRewardGO.SetActive(true);
            SoundManager.instance.PlayFx("fx_reward_flash");
            CloseAllRewardObject();
            SandGlassGO.SetActive(true);
            descriptionText.enabled = true;
            descriptionText.text = TextHelper.GetText("getSandGlassNarration");
            amount.text = rewardBox.sandglass.ToString();
            yield return null;
        }
        if (rewardBox.gem > 0)
        {
            DrawRewardGO.SetActive(false);
            DrawRewardGO.SetActive(true);
            SoundManager.instance.PlayFx("fx_reward_flash");
            CloseAllRewardObject();
            GemGO.SetActive(true);
            Image gemImage = GemGO.GetComponent<Image>();
            // Gem tiers use the limits 150, 660 and 2100, so a box of 700 gems shows gem_l and
            // 2101 or more shows gem_xl.
            if (rewardBox.gem <= 150)
            {
                gemImage.sprite = shopItemList.get("gem_s");
            }
            else if (rewardBox.gem <= 660)
            {
                gemImage.sprite = shopItemList.get("gem_m");
            }
            else if (rewardBox.gem <= 2100)
            {
                gemImage.sprite = shopItemList.get("gem_l");
            }
            else
            {
                gemImage.sprite = shopItemList.get("gem_xl");
            }
            descriptionText.enabled = true;
            descriptionText.text = TextHelper.GetText("getGemNarration");
            amount.text = rewardBox.gem.ToString();
            yield return null;
        }
        if (rewardBox.costumeParts.Count > 0)
        {
            DrawRewardGO.SetActive(false);
            DrawRewardGO.SetActive(true);
            SoundManager.instance.PlayFx("fx_reward_flash");
            CloseAllRewardObject();
            CostumePartsGO.SetActive(true);
            foreach (var item in rewardBox.costumeParts)
            {
                if (item.Value > 0)
                {
                    DrawRewardGO.SetActive(false);
                    DrawRewardGO.SetActive(true);
                    SoundManager.instance.PlayFx("fx_reward_flash");
                    // Removes the previous part's instance so that only the current part is
                    // displayed under the parent.
                    TransformHelper.RemoveAllChild(CostumePartParentTransform);
                    // The text before '#' selects both the prefab and the costumePartTable entry.
                    // The full key goes to SetColor_partsKeyAndColorIndex and GetCostumePartName.
                    string[] splitString = ((string)item.Key).Split('#');
                    GameObject costumePartPrefab = costumePartsGOList.get(splitString[0]);
                    GameObject partGO = Instantiate(costumePartPrefab);
                    // SetParent keeps the world transform by default, so the local scale, rotation
                    // and position are reset afterwards to sit the part at the parent's origin at
                    // unit size.
                    partGO.transform.SetParent(CostumePartParentTransform);
                    partGO.GetComponent<RectTransform>().localScale = Vector3.one;
                    partGO.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
                    partGO.GetComponent<RectTransform>().localPosition = Vector3.zero;
                    partGO.GetComponent<CostumePartUI>().SetColor_partsKeyAndColorIndex(item.Key);
                    descriptionText.enabled = true;
                    descriptionText.text = TextHelper.GetText("getCostumePartsNarration", TextHelper.GetText(GameDataManager.Instance.gameData.costumePartTable[splitString[0]].animalType.ToString()), CostumeHelper.GetCostumePartName(item.Key));
                    amount.text = (string)item.Value;
                    yield return null;
                }
            }

            // An extra step after the last part keeps that part on screen until one more advance,
            // and only then does the reveal close.
            yield return null;
        }
        // Cleanup: the flag is cleared, the music returns to full volume, the ambience stops, the
        // panel hides, and the callback runs only if it is not null.
        onGoingReward = false;
        SoundManager.instance.SetBGM_volume(1f);
        SoundManager.instance.StopLoopingFx();
        this.close();
        if (afterFunc != null)
        {
            afterFunc();
        }

    }




    /// <summary>
    /// The two arrays are read by the same index, so gemAmounts must be at least as long as
    /// animalSaveDataList. Any reveal in progress is replaced.
    /// </summary>
    public void StartRenderGraduationReward(AnimalSaveData[] animalSaveDataList, int[] gemAmounts, Action afterFunc)
    {
        renderRewardCoroutine = renderGraduationReward(animalSaveDataList, gemAmounts, afterFunc);
        renderRewardCoroutine.MoveNext();
    }

    IEnumerator renderGraduationReward(AnimalSaveData[] animalSaveDatalist, int[] gemAmounts, Action afterFunc)
    {
        onGoingReward = true;
        SoundManager.instance.SetBGM_volume(0.1f);
        SoundManager.instance.PlayLoopingFx("fx_reward_embience", 0.2f);
        // The graduated dictionary is refreshed before the loop because each trophy step reads
        // graduatedAnimalDic by animal type, and that indexer needs the key to be present.
        GraduationDataManager.instance.UpdateGraduatedAnimalDic();
        CardResultUI.SetActive(true);

        // Each animal takes two steps, a gem step and then a trophy step. With two animals, the
        // Start call shows the first gem step, and four calls to renderNextRewardWrapper show the
        // rest and then close.
        for (int i = 0; i < animalSaveDatalist.Length; i++)
        {
            DrawRewardGO.SetActive(false);
            DrawRewardGO.SetActive(true);
            SoundManager.instance.PlayFx("fx_reward_flash");
            CloseAllRewardObject();
            AnimalPortrateGO.SetActive(true);
            AnimalImage.sprite = animalPortraitList.get(animalSaveDatalist[i].animalType.ToString());
            // The gem view appears beside the portrait with whatever sprite it last held, since no
            // sprite is set here.
            GemGO.SetActive(true);
            descriptionText.enabled = true;
            descriptionText.text = TextHelper.GetText("getGraduationGem", TextHelper.GetText(animalSaveDatalist[i].animalType.ToString()));
            amount.text = gemAmounts[i].ToString();
            yield return null;
            DrawRewardGO.SetActive(false);
            DrawRewardGO.SetActive(true);
            SoundManager.instance.PlayFx("fx_reward_flash");
            CloseAllRewardObject();
            AnimalPortrateGO.SetActive(true);
            AnimalImage.sprite = animalPortraitList.get(animalSaveDatalist[i].animalType.ToString());
            TrophyGO.SetActive(true);
            // The trophy slot is filled from the refreshed graduation entry for this animal type.
            TrophyGO.GetComponentInChildren<TrophySlot>().Set( animalSaveDatalist[i].animalType,GraduationDataManager.instance.graduatedAnimalDic[animalSaveDatalist[i].animalType],false);
            // descriptionText is not enabled again here because the gem step just before it
            // already enabled it.
            descriptionText.text = TextHelper.GetText("getGraduationTrophy", TextHelper.GetText(animalSaveDatalist[i].animalType.ToString()));
            amount.text = string.Empty;
            yield return null;
        }
        onGoingReward = false;
        SoundManager.instance.SetBGM_volume(1f);
        SoundManager.instance.StopLoopingFx();
        this.close();
        if (afterFunc != null)
        {
            afterFunc();
        }
    }
    /// <summary>
    /// Only hides the root panel. Calling it directly during a reveal leaves onGoingReward set, the
    /// sound lowered and the iterator still stored.
    /// </summary>
    public void close()
    {
        CardResultUI.SetActive(false);
    }
}
