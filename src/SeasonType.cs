using UnityEngine;

/// <summary>Season look of the garden; the number indexes AssetChanger's per-season lists (none is winter).</summary>
public enum SeasonType
{
    none = 0,
    spring = 1,
    summer = 2,
    autumn = 3
}
