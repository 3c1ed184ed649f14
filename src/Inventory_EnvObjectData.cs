using System;

/// <summary>The old (save version 7 and before) inventory entry of an environment object: a count at one level.</summary>
[Serializable]
public class Inventory_EnvObjectData
{
    public ScInt num;
    public ScInt level;
}
