/// <summary>
/// Kind of environment object. FOOD is the same value as harvest: the objects in harvest slots
/// are the ones that grow food.
/// </summary>
public enum EnvObjType
{
    harvest,
    landscape,
    functional,
    FOOD = harvest
}
