/*
 * Evaluates unlock and rank-up conditions, each given as a type enum plus one or two string values
 * read from data tables. Check tests account-wide state by parsing the strings and querying
 * manager singletons for levels, contest results, cage contents and graduation records.
 * CheckAnimal tests a single saved animal's record. CheckAnimalAchievement runs the goal tables
 * through CheckAnimal to find the best of three achievement tiers. CheckAnimalCondition requires
 * every Check listed for an animal type to pass, CheckAnimalFullCondition adds a card count, and
 * GetConditionText builds the matching localized description.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
public static class CheckCondition
{
    /// <summary>
    /// Each goal table holds three thresholds ordered from hardest to easiest, so index 0 is the
    /// highest achievement tier and index 2 the lowest, which is the index CheckAnimalAchievement
    /// returns.
    /// </summary>
    private static int[] goals_level = new int[] { 40, 30, 25 };
    private static int[] goals_animalQuestSuccessNum = new int[] { 100, 50, 20 };
    private static int[] goals_snackSetEatNum = new int[] { 200, 100, 20 };
    private static int[] goals_petNum = new int[] { 300, 150, 50 };
    private static int[] goals_inGardenDuration = new int[] { 48, 36, 24 };
    /// <summary>
    /// Compared against the number of entries in the animal's letters list, so tiers are 10, 6 and
    /// 3 letters.
    /// </summary>
    private static int[] goals_letterNum = new int[] { 10, 6, 3 };

    /// <summary>
    /// 동물의 랭크업 조건을 체크
    /// </summary>
    public static bool Check(CheckType checkType, string checkValue1, string checkValue2 = null)
    {
        // NONE counts as met, so a table entry with no condition never blocks an unlock.
        if (checkType == CheckType.NONE)
        {
            return true;
        }
        else if (checkType == CheckType.accountLevel)
        {
            int checkValue;
            // checkValue1 is the required account level; a non-numeric string logs and fails
            // instead of throwing.
            bool success = int.TryParse(checkValue1, out checkValue);
            if (success == false)
            {
                Debug.LogError("accountLevel의  int 숫자가 잘못되었습니다. :" + checkValue1);
                return false;
            }

            // Met when the current level is at least the value, e.g. "10" passes at level 10 or
            // 11; otherwise control falls out of the branch to the final return false.
            if (ResourceManager.instance.accountLevel >= checkValue)
            {
                return true;
            }
        }
        else if (checkType == CheckType.win_contest)
        {
            // checkValue1 must be a ContestType name; Enum.Parse throws on an unknown name, unlike
            // the TryParse checks. checkValue2 is the contest level, used as the second index of
            // the result array.
            var contestType = (ContestType)Enum.Parse(typeof(ContestType), checkValue1);
            var contestLevel = 0;
            bool success = int.TryParse(checkValue2, out contestLevel);
            if (success == false)
            {
                Debug.LogError("win_contest조건의  checkValue2가 잘못되었습니다. :" + checkValue2);
                return false;
            }
            // Any stored bestScore other than 1 falls through to false.
            if (ContestManager.instance.contestResultDataArray[(int)contestType, contestLevel].bestScore == 1)   // 1등을 했다면 성공
            {
                return true;
            }
        }
        else if (checkType == CheckType.gotEnvObject)
        {
            // Passes when at least one environment object in any cage has a data key equal to
            // checkValue1; checkValue2 is ignored for this type.
            var envObjArr = CageManager.instance.GetAllCageEnvObjects();
            var check = from EnvObject envObject in envObjArr
                        where envObject.data.key == checkValue1
                        select envObject;

            List<EnvObject> checkList = check.ToList();
            if (checkList.Count > 0)
            {
                return true;
            }
        }
        else if (checkType == CheckType.got_animal)
        {
            var animalLevel = 0;
            var animalArr = CageManager.instance.GetAllCageNormalAnimalStats();
            // checkValue2 is the minimum animal level and must parse as an int.
            bool success = int.TryParse(checkValue2, out animalLevel);
            if (success == false)
            {
                Debug.LogError("got_animal  checkValue2가 잘못되었습니다. checkValue2는 특정 동물의 레벨 수치여야 합니다. checkValue2:" + checkValue2);
                return false;
            }
            // checkValue1 must be an AnimalType name; it is parsed inside the query for each
            // animal, so with no animals in the cages it is never parsed. Passes when any normal
            // animal of that type has at least the given level, e.g. a level 7 animal passes "5".
            var check = from AnimalStat animal in animalArr
                        where animal.data.animalType == (AnimalType)Enum.Parse(typeof(AnimalType), checkValue1) && animal.data.animalLevel >= animalLevel
                        select animal;

            List<AnimalStat> checkList = check.ToList();
            if (checkList.Count > 0)
            {
                return true;
            }
        }
        else if (checkType == CheckType.graduate01Tier)
        {
            // checkValue1 is the tier and checkValue2 the minimum level a graduated animal must
            // have had.
            bool result = false;
            int tier;
            if (int.TryParse(checkValue1, out tier) == false)
            {
                Debug.LogError("graduate01Tier  value1 잘못되었습니다. " + checkValue1);
                return false;
            }
            int level;
            if (int.TryParse(checkValue2, out level) == false)
            {
                Debug.LogError("graduate01Tier  value2 잘못되었습니다." + checkValue2);
                return false;
            }

            // Scans every animal entry of every graduation record and reads its tier from the base
            // stat table; one match is enough, and the loop keeps running after it.
            foreach (var itemGraduationData in GraduationDataManager.instance.graduationDataList)
            {
                foreach (var animalData in itemGraduationData.graduationAnimalDataList)
                {
                    if (GameDataManager.Instance.gameData.animalBaseStatTable[animalData.animalType].tier == tier && animalData.animalLevel >= level)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }
        else if (checkType == CheckType.graduate02Tier)
        {
            // Same inputs as graduate01Tier, but matching entries are counted one by one, so two
            // entries of the same animal type count as two.
            var count = 0;
            int tier;
            if (int.TryParse(checkValue1, out tier) == false)
            {
                Debug.LogError("graduate02Tier  value1 잘못되었습니다. " + checkValue1);
                return false;
            }
            int level;
            if (int.TryParse(checkValue2, out level) == false)
            {
                Debug.LogError("graduate02Tier  value2 잘못되었습니다." + checkValue2);
                return false;
            }

            foreach (var itemGraduationData in GraduationDataManager.instance.graduationDataList)
            {
                foreach (var animalData in itemGraduationData.graduationAnimalDataList)
                {
                    if (GameDataManager.Instance.gameData.animalBaseStatTable[animalData.animalType].tier == tier && animalData.animalLevel >= level)
                    {
                        count++;
                    }
                }
            }
            // At least two matches are needed, e.g. with "2" and "10", two graduated tier-2
            // animals at level 10 or above.
            if (count >= 2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (checkType == CheckType.kitchenLevel)
        {
            // Met when the kitchen level is at least checkValue1.
            int checkValue;
            bool success = int.TryParse(checkValue1, out checkValue);
            if (success == false)
            {
                Debug.LogError("kitchenLevel  int 숫자가 잘못되었습니다. :" + checkValue1);
                return false;
            }

            if (KitchenManager.instance.kitchenLevel >= checkValue)
            {
                return true;
            }
        }
        else if (checkType == CheckType.musicBoxLevel)
        {
            // Met when the music box level is at least checkValue1.
            int checkValue;
            bool success = int.TryParse(checkValue1, out checkValue);
            if (success == false)
            {
                Debug.LogError("kitchenLevel  int 숫자가 잘못되었습니다. :" + checkValue1);
                return false;
            }

            if (MusicBoxManager.instance.musicBoxLevel >= checkValue)
            {
                return true;
            }
        }
        else if (checkType == CheckType.CageSlotNum)
        {
            int checkValue;
            // Unlike the other types, here checkValue1 names the slot kind and checkValue2 is the
            // required count.
            bool success = int.TryParse(checkValue2, out checkValue);
            if (success == false)
            {
                Debug.LogError("CageSlotNum  int 숫자가 잘못되었습니다. :" + checkValue2);
                return false;
            }
            int myValue = 0;


            // The slot kind is matched against SlotType names, and only the first cage in
            // CageArray is read.
            if (checkValue1 == SlotType.AnimalSlot.ToString())
            {
                myValue = CageManager.instance.CageArray[0].availableAnimalSlotNum;
            }
            else if (checkValue1 == SlotType.HarvestSlot.ToString())
            {
                myValue = CageManager.instance.CageArray[0].availableHarvestSlotNum;
            }
            else if (checkValue1 == SlotType.LandScapeSlot.ToString())
            {
                myValue = CageManager.instance.CageArray[0].availableLandScapeSlotNum;
            }
            else
            {
                // A name that matches none of the three slot kinds fails.
                Debug.LogError("[CageSlotNum] CheckType has wrong SlotType :" + checkValue1);
                return false;
            }


            // Met when the available count is at least the requirement, e.g. 4 animal slots pass
            // "3".
            if (myValue >= checkValue)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            // Types without a branch here log and fail.
            Debug.LogError("CheckCondition: 알수 없는 checkType 입니다. " + checkType);
            return false;
        }
        // Reached when a recognised type parsed its values but did not meet its threshold.
        return false;
    }

    /// <summary>
    /// result starts false and is set true only when the record reaches the threshold, so a parse
    /// failure logs and yields false. For the count types checkValue1 is the minimum and
    /// checkValue2 is unused; types with no branch return false.
    /// </summary>
    public static bool CheckAnimal(AnimalSaveData data, AnimalCheckType animalCheckType, string checkValue1, string checkValue2)
    {
        bool result = false;
        if (animalCheckType == AnimalCheckType.animalQuestSuccessNum)
        {
            int checkValueInt;
            var success = int.TryParse(checkValue1, out checkValueInt);
            if (success == false)
            {
                Debug.LogError("Level의  int 숫자가 잘못되었습니다. :" + checkValue1);
            }
            else
            {
                // Met when the stored count is at least checkValue1, e.g. 60 successes pass "50".
                if (data.animalRecord.animalQuestSuccess >= checkValueInt)
                {
                    result = true;
                }
            }
        }
        else if (animalCheckType == AnimalCheckType.snackSetEatNum)
        {
            int checkValueInt;
            var success = int.TryParse(checkValue1, out checkValueInt);
            if (success == false)
            {
                Debug.LogError("주어진 string이 int로 파싱되지 않습니다. :" + checkValue1);
            }
            else
            {
                if (data.animalRecord.snackSetEatNum >= checkValueInt)
                {
                    result = true;
                }
            }
        }
        else if (animalCheckType == AnimalCheckType.gotEnvObject)
        {
            // Both values are ignored; this counts the true flags in gotfavorateEnvObject and
            // passes only when exactly two are set.
            var count = 0;
            foreach (var itemGotfavorateEnvObject in data.animalRecord.gotfavorateEnvObject)
            {
                if (itemGotfavorateEnvObject)
                {
                    count++;
                }
            }
            if (count == 2)
            {
                result = true;
            }
        }
        else if (animalCheckType == AnimalCheckType.inGardenDuration)
        {
            int checkValueInt;
            var success = int.TryParse(checkValue1, out checkValueInt);
            if (success == false)
            {
                Debug.LogError("주어진 string이 int로 파싱되지 않습니다. :" + checkValue1);
            }
            else
            {
                // Met when the stored garden duration is at least checkValue1; the unit is
                // whatever inGardenDuarion holds.
                if (data.animalRecord.inGardenDuarion >= checkValueInt)
                {
                    result = true;
                }
            }
        }
        else if (animalCheckType == AnimalCheckType.level)
        {
            int checkValueInt;
            var success = int.TryParse(checkValue1, out checkValueInt);
            if (success == false)
            {
                Debug.LogError("주어진 string이 int로 파싱되지 않습니다. :" + checkValue1);
            }
            else
            {
                // Compares the animal's own level, not a record field.
                if (data.animalLevel >= checkValueInt)
                {
                    result = true;
                }
            }
        }
        else if (animalCheckType == AnimalCheckType.petNum)
        {
            int checkValueInt;
            var success = int.TryParse(checkValue1, out checkValueInt);
            if (success == false)
            {
                Debug.LogError("주어진 string이 int로 파싱되지 않습니다. :" + checkValue1);
            }
            else
            {
                if (data.animalRecord.petCount >= checkValueInt)
                {
                    result = true;
                }
            }
        }
        else if (animalCheckType == AnimalCheckType.win_contest_gag)
        {
            // checkValue1 is the contest level, where -1 accepts any level, and checkValue2 is the
            // record value, which must match exactly rather than be at least, e.g. "-1","1" passes
            // if any gag record has record 1.
            int conttestLevel;
            var success = int.TryParse(checkValue1, out conttestLevel);
            if (success == false)
            {
                Debug.LogError("주어진 string이 int로 파싱되지 않습니다. :" + checkValue1);
                // result is still false at this point.
                return result;
            }

            int recordNum;
            success = int.TryParse(checkValue2, out recordNum);
            if (success == false)
            {
                Debug.LogError("주어진 string이 int로 파싱되지 않습니다. :" + checkValue2);
                return result;
            }

            // Every record is visited and any single matching record is enough.
            foreach (var itemContestRecord in data.animalRecord.contestRecords)
            {
                if (conttestLevel == -1)
                {
                    if (itemContestRecord.contestType == ContestType.gag && itemContestRecord.record == recordNum)
                    {
                        result = true;
                    }
                }
                else
                {
                    if (itemContestRecord.contestType == ContestType.gag && itemContestRecord.contestLevel == conttestLevel && itemContestRecord.record == recordNum)
                    {
                        result = true;
                    }
                }



            }
        }
        else if (animalCheckType == AnimalCheckType.win_contest_invent)
        {
            // Same rules as the gag branch, restricted to ContestType.invent records.
            int conttestLevel;
            var success = int.TryParse(checkValue1, out conttestLevel);
            if (success == false)
            {
                Debug.LogError("주어진 string이 int로 파싱되지 않습니다. :" + checkValue1);
                return result;
            }

            int recordNum;
            success = int.TryParse(checkValue2, out recordNum);
            if (success == false)
            {
                Debug.LogError("주어진 string이 int로 파싱되지 않습니다. :" + checkValue2);
                return result;
            }

            foreach (var itemContestRecord in data.animalRecord.contestRecords)
            {
                if (conttestLevel == -1)
                {
                    if (itemContestRecord.contestType == ContestType.invent && itemContestRecord.record == recordNum)
                    {
                        result = true;
                    }
                }
                else
                {
                    if (itemContestRecord.contestType == ContestType.invent && itemContestRecord.contestLevel == conttestLevel && itemContestRecord.record == recordNum)
                    {
                        result = true;
                    }
                }



            }
        }
        else if (animalCheckType == AnimalCheckType.win_contest_love)
        {
            // Same rules as the gag branch, restricted to ContestType.love records.
            int conttestLevel;
            var success = int.TryParse(checkValue1, out conttestLevel);
            if (success == false)
            {
                Debug.LogError("주어진 string이 int로 파싱되지 않습니다. :" + checkValue1);
                return result;
            }

            int recordNum;
            success = int.TryParse(checkValue2, out recordNum);
            if (success == false)
            {
                Debug.LogError("주어진 string이 int로 파싱되지 않습니다. :" + checkValue2);
                return result;
            }

            foreach (var itemContestRecord in data.animalRecord.contestRecords)
            {
                if (conttestLevel == -1)
                {
                    if (itemContestRecord.contestType == ContestType.love && itemContestRecord.record == recordNum)
                    {
                        result = true;
                    }
                }
                else
                {
                    if (itemContestRecord.contestType == ContestType.love && itemContestRecord.contestLevel == conttestLevel && itemContestRecord.record == recordNum)
                    {
                        result = true;
                    }
                }


             }
        }
        else if (animalCheckType == AnimalCheckType.win_contest_weight)
        {
            // Same rules as the gag branch, restricted to ContestType.weight records.
            int conttestLevel;
            var success = int.TryParse(checkValue1, out conttestLevel);
            if (success == false)
            {
                Debug.LogError("주어진 string이 int로 파싱되지 않습니다. :" + checkValue1);
                return result;
            }

            int recordNum;
            success = int.TryParse(checkValue2, out recordNum);
            if (success == false)
            {
                Debug.LogError("주어진 string이 int로 파싱되지 않습니다. :" + checkValue2);
                return result;
            }

            foreach (var itemContestRecord in data.animalRecord.contestRecords)
            {
                if (conttestLevel == -1)
                {
                    if (itemContestRecord.contestType == ContestType.weight && itemContestRecord.record == recordNum)
                    {
                        result = true;
                    }
                }
                else
                {
                    if (itemContestRecord.contestType == ContestType.weight && itemContestRecord.contestLevel == conttestLevel && itemContestRecord.record == recordNum)
                    {
                        result = true;
                    }
                }



            }
        }


        else if (animalCheckType == AnimalCheckType.letterNum)
        {
            int checkValueInt;
            var success = int.TryParse(checkValue1, out checkValueInt);
            if (success == false)
            {
                Debug.LogError("주어진 string이 int로 파싱되지 않습니다. :" + checkValue1);
            }
            else
            {
                // Met when the animal holds at least checkValue1 letters.
                if (data.animalRecord.letters.Count >= checkValueInt)
                {
                    result = true;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// 동물이 달성한 업적 셋중 하나를 반환함. 0 이 가장 높은 업적 2가 가장 낮은 업적
    /// 달성하지 못했다면 -1 반환
    /// </summary>
    public static int CheckAnimalAchievement(AnimalSaveData animalData, AnimalCheckType animalCheckType)
    {
        int result = -1;
        if (animalCheckType == AnimalCheckType.animalQuestSuccessNum)
        {
            // Loops from the easiest goal (index 2) to the hardest (index 0) and overwrites result
            // on each pass, so the lowest index met wins. Example for level 32: 25 passes (i=2),
            // 30 passes (i=1), 40 fails, giving 1. The "n" argument is not read by these types.
            for (int i = goals_animalQuestSuccessNum.Length - 1; i >= 0; i--)
            {
                if (CheckAnimal(animalData, animalCheckType, goals_animalQuestSuccessNum[i].ToString(), "n"))
                {
                    result = i;
                }
            }
            return result;
        }
        else if (animalCheckType == AnimalCheckType.snackSetEatNum)
        {
            for (int i = goals_snackSetEatNum.Length - 1; i >= 0; i--)
            {
                if (CheckAnimal(animalData, animalCheckType, goals_snackSetEatNum[i].ToString(), "n"))
                {
                    result = i;
                }
            }
            return result;
        }
        else if (animalCheckType == AnimalCheckType.gotEnvObject)
        {
            {
                // Counted directly instead of through CheckAnimal: two flags give tier 0, one
                // gives tier 1 and none keeps -1; this branch then reaches the final return.
                var count = 0;
                foreach (var itemGotfavorateEnvObject in animalData.animalRecord.gotfavorateEnvObject)
                {
                    if (itemGotfavorateEnvObject)
                    {
                        count++;
                    }
                }
                if (count == 2)
                {
                    result = 0;
                }
                else if (count == 1)
                {
                    result = 1;
                }
            }
        }
        else if (animalCheckType == AnimalCheckType.inGardenDuration)
        {
            for (int i = goals_inGardenDuration.Length - 1; i >= 0; i--)
            {
                if (CheckAnimal(animalData, animalCheckType, goals_inGardenDuration[i].ToString(), "n"))
                {
                    result = i;
                }
            }
            return result;
        }
        else if (animalCheckType == AnimalCheckType.level)
        {
            for (int i = goals_level.Length - 1; i >= 0; i--)
            {
                if (CheckAnimal(animalData, animalCheckType, goals_level[i].ToString(), "n"))
                {
                    result = i;
                }
            }
            return result;
        }
        else if (animalCheckType == AnimalCheckType.petNum)
        {
            for (int i = goals_petNum.Length - 1; i >= 0; i--)
            {
                if (CheckAnimal(animalData, animalCheckType, goals_petNum[i].ToString(), "n"))
                {
                    result = i;
                }
            }
            return result;
        }
        else if (animalCheckType == AnimalCheckType.win_contest_gag || animalCheckType == AnimalCheckType.win_contest_invent ||
            animalCheckType == AnimalCheckType.win_contest_love || animalCheckType == AnimalCheckType.win_contest_weight)
        {
            // Record values 3, 2, 1 are tested at any contest level and mapped to tiers 2, 1, 0.
            // Because the loop runs downward, the smallest matched record wins, e.g. gag records 2
            // and 3 give tier 1.
            for (int i = 3; i >= 1; i--)
            {
                if (CheckAnimal(animalData, animalCheckType, "-1", i.ToString()))
                {
                    result = i - 1;
                }
            }
            return result;
        }
        else if (animalCheckType == AnimalCheckType.letterNum)
        {
            for (int i = goals_letterNum.Length - 1; i >= 0; i--)
            {
                if (CheckAnimal(animalData, animalCheckType, goals_letterNum[i].ToString(), "n"))
                {
                    result = i;
                }
            }
            return result;
        }
        return result;
    }

    /// <summary>
    /// Builds text from TextHelper keys named "checkCondition_" plus the type, passing the raw
    /// values as arguments. Types without a branch here, such as got_animal and CageSlotNum, reach
    /// the error log and get an empty string.
    /// </summary>
    public static string GetConditionText(CheckType checkType, string checkValue1, string checkValue2 = null)
    {
        if (checkType == CheckType.NONE)
        {
            return string.Empty;
        }
        else if (checkType == CheckType.accountLevel)
        {
            return TextHelper.GetText("checkCondition_accountLevel", checkValue1);
        }
        else if (checkType == CheckType.win_contest)
        {
            // The level and contest names are localized first and joined with a space into one
            // argument, e.g. "CONTEST_LEVEL_" + checkValue2 and "CONTEST_" + checkValue1.
            return TextHelper.GetText("checkCondition_win_contest", TextHelper.GetText("CONTEST_LEVEL_" + checkValue2) + " " + TextHelper.GetText("CONTEST_" + checkValue1));
        }
        else if (checkType == CheckType.gotEnvObject)
        {
            // checkValue1, the env object key, is used directly as a text key.
            return TextHelper.GetText("checkCondition_gotEnvObject", TextHelper.GetText(checkValue1));
        }
        else if (checkType == CheckType.kitchenLevel)
        {
            return TextHelper.GetText("checkCondition_kitchenLevel", checkValue1);
        }
        else if (checkType == CheckType.musicBoxLevel)
        {
            return TextHelper.GetText("checkCondition_musicBoxLevel", checkValue1);
        }
        else if (checkType == CheckType.graduate01Tier)
        {
            return TextHelper.GetText("checkCondition_graduate01Tier", checkValue1, checkValue2);
        }
        else if (checkType == CheckType.graduate02Tier)
        {
            return TextHelper.GetText("checkCondition_graduate02Tier", checkValue1, checkValue2);
        }

        Debug.LogError("CheckCondition: 알수 없는 checkType 입니다. ");
        return string.Empty;
    }

    /// <summary>
    /// True only when every listed condition passes and the card inventory holds at least the
    /// cardNum the base stat table asks for that animal type.
    /// </summary>
    public static bool CheckAnimalFullCondition(AnimalType animalType)
    {
        var result = CheckAnimalCondition(animalType);
        //카드 숫자가 충분한지 보고
        if (ResourceManager.instance.animalCardInven[animalType] < GameDataManager.Instance.gameData.animalBaseStatTable[animalType].cardNum)
        {
            result = false;
        }

        return result;
    }

    /// <summary>
    /// checkType, checkValue1 and checkValue2 are parallel arrays read at the same index, and every
    /// entry must pass. The loop does not stop at the first failure, so each check runs and logs
    /// its own errors; an empty list yields true.
    /// </summary>
    public static bool CheckAnimalCondition(AnimalType animalType)
    {
        bool result = true;
        var animalData = GameDataManager.Instance.gameData.animalBaseStatTable[animalType];
        for (int i = 0; i < animalData.checkType.Length; i++)
        {
            if (!CheckCondition.Check(animalData.checkType[i], animalData.checkValue1[i], animalData.checkValue2[i]))
            {
                result = false;
            }
        }
        return result;
    }
}
