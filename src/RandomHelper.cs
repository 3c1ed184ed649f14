using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class RandomHelper
{
    private static System.Random _Random = new System.Random(Environment.TickCount);

    /// <summary>
    /// 가중치에 따른 랜덤
    /// </summary>
    /// <typeparam name="T">가중치 (높을 수록 확률이 높음)</typeparam>
    public static T WeightedRandom<T>(Dictionary<T, ScFloat> ratio)
    {
        // Add up all the values in the total weights
        float total = 0.0f;
        foreach (var item in ratio)
        {
            total += (float)item.Value;
        }

        // Find a random point on the weights 
        float randomPoint = UnityEngine.Random.value * total;

        // Go through all the weights until you reach the one that reaches randomPoint
        foreach (var item in ratio)
        {
            // Iteration order sets which key owns each slice of the 0..total range.
            if (randomPoint < item.Value)
                return item.Key;
            else
                randomPoint -= (float)item.Value;
        }
        //여기까지 도달하지 않아야 정상
        Debug.LogError("WeightedRandom. 여기까지 도달하지 않아야 정상 randomPoint:" + randomPoint + "    total:" + total + " key:" + ratio.GetEnumerator().Current.Key);
        // Rounding or a value of exactly 1 ends the walk past the last weight, which that key owns.
        return ratio.Keys.LastOrDefault();
    }

    /// <summary>
    /// Same walk as WeightedRandom, with randomRatio as each part's weight.
    /// </summary>
    public static string WeightedRandom_CostumePartData(Dictionary<string, CostumePartData> costumeParts)
    {
        // Add up all the values in the total weights
        float total = 0.0f;
        foreach (var item in costumeParts)
        {
            total += (float)item.Value.randomRatio;
        }

        // Find a random point on the weights 
        float randomPoint = UnityEngine.Random.value * total;

        // Go through all the weights until you reach the one that reaches randomPoint
        foreach (var item in costumeParts)
        {
            if (randomPoint < item.Value.randomRatio)
                return item.Key;
            else
                randomPoint -= (float)item.Value.randomRatio;
        }
        //여기까지 도달하지 않아야 정상
        Debug.LogError("WeightedRandom. 여기까지 도달하지 않아야 정상 randomPoint:" + randomPoint + "    total:" + total + " key:" + costumeParts.GetEnumerator().Current.Key);
        return costumeParts.Keys.LastOrDefault();
    }

    public static T GetRandomFromEnum<T>()
    {
        if (!typeof(T).IsEnum)
        {
            throw new InvalidOperationException("Must use Enum type");
        }
        Array enumValues = Enum.GetValues(typeof(T));
        // Next(n) returns 0..n-1, so every declared enum value is equally likely.
        T item = (T)enumValues.GetValue(_Random.Next(enumValues.Length));

        return item;
    }

    public static Dictionary<AnimalType, ScInt> GetRandomCardResult(RandomRewardData randomRewardData)
    {
        Dictionary<AnimalType, ScInt> rewards = new Dictionary<AnimalType, ScInt>();

        // Integer Random.Range excludes its max, so the +1 makes maxCard inclusive: 2 and 4 give
        // 2, 3 or 4.
        int cardCount = UnityEngine.Random.Range(randomRewardData.minCard, randomRewardData.maxCard + 1);
        for (int i = 0; i < cardCount; i++)
        {
            // Each card is drawn on its own, so repeats of the same animal add up.
            AnimalType rewardCard = RandomHelper.WeightedRandom<AnimalType>(randomRewardData.card);

            if (rewards.ContainsKey(rewardCard))
                rewards[rewardCard] += 1;
            else
                rewards.Add(rewardCard, 1);
        }

        return rewards;
    }

    // 랜덤으로 구성된 카드 뭉치를 여러번 뽑는 것과 유사한 효과를 만듦 
    public static Dictionary<AnimalType, ScInt> GetRandomCardResultByBundle(RandomRewardData randomRewardData, int bundleNumMin, int bundleNumMax)
    {
        Dictionary<AnimalType, ScInt> rewards = new Dictionary<AnimalType, ScInt>();

        int cardCount = UnityEngine.Random.Range(randomRewardData.minCard, randomRewardData.maxCard + 1);

        int getCardCount = 0;
        while (getCardCount < cardCount)
        {
            // The loop only advances when bundleCount is above zero; with bundleNumMax 0 it never
            // ends.
            int bundleCount = UnityEngine.Random.Range(bundleNumMin, bundleNumMax + 1);

            //카드를 몇장 뽑을지
            int subtractCount = Mathf.Min(cardCount - getCardCount, bundleCount);

            //카드 한 종류를 뽑고
            AnimalType rewardCard = RandomHelper.WeightedRandom<AnimalType>(randomRewardData.card);

            //해당 카드를 개수만큼 추가한다
            if (rewards.ContainsKey(rewardCard))
                rewards[rewardCard] += subtractCount;
            else
                rewards.Add(rewardCard, subtractCount);

            // The last bundle is cut to the cards still owed. With cardCount 5 and bundles of 3,
            // the draws give 3 and then 2.
            getCardCount += subtractCount;
        }

        return rewards;
    }


    public static Dictionary<ScString, ScInt> GetRandomCostumeParts(int minNum, int maxNum)
    {
        Dictionary<ScString, ScInt> rewards = new Dictionary<ScString, ScInt>();

        int itemCount = UnityEngine.Random.Range(minNum, maxNum + 1);
        for (int i = 0; i < itemCount; i++)
        {
            string partKey = RandomHelper.WeightedRandom_CostumePartData(GameDataManager.Instance.gameData.costumePartTable);
            //랜덤으로 색상코드 ( key =name + 색상코드)
            string key = partKey + "#" + UnityEngine.Random.Range(0, GameDataManager.Instance.gameData.costumePartTable[partKey].colorCode.Length);
            if (rewards.ContainsKey((ScString)key))
                rewards[(ScString)key] += 1;
            else
                rewards.Add((ScString)key, 1);
        }

        return rewards;
    }



}
