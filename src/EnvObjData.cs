/// <summary>
/// One row of envObjectTable: price, the unlock condition for CheckCondition.Check, and harvest
/// values.
/// </summary>
public class EnvObjData
{
    public ScString key;         //EnvObj강제추가
    public EnvObjType objType;  //EnvObj강제추가
    public ResourceType priceType; //EnvObj강제추가
    public ScInt priceValue;  //EnvObj강제추가

    public CheckType checkType; //EnvObj강제추가
    public ScString checkValue1; //EnvObj강제추가
    public ScString checkValue2; //EnvObj강제추가

    public ScInt envPoint = 0;
    public ScString foodkey;
    public ScFloat harvestTime; //EnvObj강제추가
    public ScInt harvestValue; //EnvObj강제추가
    public ScInt maxLevel; //EnvObj강제추가

}
