using System;
using System.Collections.Generic;

/// <summary>The inventory entry of an environment object: one level per stored object.</summary>
[Serializable]
public struct Inventory_EnvObjectData_Stackable
{
    public Stack<ScInt> levelStack;
}
