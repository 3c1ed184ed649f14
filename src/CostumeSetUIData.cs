using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plain data holder; both dictionaries start empty rather than null.
/// </summary>
public class CostumeSetUIData
{
    public int totalCount;
    public Dictionary<string, int> partsData = new Dictionary<string, int>();

    //키값 : CostumeParts name 밸류 : 마지막으로 선택한 Index
    public Dictionary<string, int> lastItemsColorCodeIndex = new Dictionary<string, int>();
}
