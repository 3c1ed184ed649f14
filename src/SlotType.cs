using UnityEngine;

/// <summary>Kinds of garden slot that can be bought; names are matched against data text.</summary>
public enum SlotType
{
    AnimalSlot,
    HarvestSlot,
    LandScapeSlot
}
