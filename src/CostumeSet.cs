using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Costume parts worn by an animal object: one child object per part, named after its part key,
/// shown and tinted with the colour of the worn part.
/// </summary>
public class CostumeSet : MonoBehaviour
{
    public GameObject[] partObjects;

    public void SetCostumePartsByCostumePartSaveData(List<CostumePartSaveData> costumeParts)
    {
        foreach (GameObject partObject in partObjects)
        {
            partObject.SetActive(false);
            foreach (CostumePartSaveData part in costumeParts)
            {
                if (partObject.name == part.partName)
                {
                    Color color;
                    ColorUtility.TryParseHtmlString(part.colorCode, out color);
                    partObject.SetActive(true);
                    foreach (SpriteRenderer spriteRenderer in partObject.GetComponentsInChildren<SpriteRenderer>())
                        spriteRenderer.color = color;
                }
            }
        }
    }

    /// <summary>
    /// Dresses a contest NPC in one random part of a random set of its type, and with
    /// secondCostumeProbability a second part of the same set.
    /// </summary>
    public void SetRandomNPCCostume(AnimalType animalType, float secondCostumeProbability)
    {
        List<CostumeSetData> sets = new List<CostumeSetData>();
        foreach (var set in GameDataManager.Instance.gameData.costumeSetTable)
        {
            if (set.Value.animalType == animalType)
                sets.Add(set.Value);
        }

        List<CostumePartSaveData> parts = new List<CostumePartSaveData>();
        if (sets.Count > 0)
        {
            List<string> partNames = new List<string>(sets[Random.Range(0, sets.Count)].includedParts);
            int partCount = Random.value < secondCostumeProbability ? 2 : 1;
            for (int i = 0; i < partCount && partNames.Count > 0; i++)
            {
                string partName = partNames[Random.Range(0, partNames.Count)];
                partNames.Remove(partName);
                int colorIndex = Random.Range(0, GameDataManager.Instance.gameData.costumePartTable[partName].colorCode.Length);
                parts.Add(CostumeHelper.GetCostumePartSaveData(partName + "#" + colorIndex));
            }
        }
        SetCostumePartsByCostumePartSaveData(parts);
    }
}
