using UnityEngine;

/// <summary>Kinds of contest; the number indexes ContestManager.contestResultDataArray rows.</summary>
public enum ContestType
{
    weight = 0,
    love = 1,
    gag = 2,
    invent = 3,
    graduation = 4
}
