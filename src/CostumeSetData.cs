/*
 * Plain record for one costume set: key, animal type and part names.
 */
using UnityEngine;
using ExcelToObject;

public class CostumeSetData
{
    public ScString key = string.Empty;
    public AnimalType animalType;
    public string[] includedParts;
}
