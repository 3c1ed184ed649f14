/*
 * Plain data holders for snack, candy and gift entries; snack fields follow the listed table
 * columns and use ScString, ScInt and ScFloat values.
 */
using UnityEngine;

#region snackData
public class SnackData
{
    //리소스 구성
    //key 	kitchenLevel 	resource 	price 	animalStatBonusType 	bonus_amount
    public ScString key;
    public ScInt kitchenLevel;
    public ScString resource;
    public ScInt price;
    public AnimalStatBonusType animalStatBonusType;
    public ScFloat bonus_amount;
}

public class CandyData
{
    public ScString key;
    public ScInt price;
}

public class GiftData
{
    public bool isCard;
    public ScString key;
}
#endregion
