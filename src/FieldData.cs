/*
 * Plain record for one field row: price, tier, animal experience and check values.
 */
using UnityEngine;
using ExcelToObject;

public class FieldData
{
    public ScString key;
    public ScInt price;
    public ScInt tier;
    public ScInt animalExp;
    public CheckType checkType;
    public ScString checkValue1;
    public ScString checkValue2;
}
