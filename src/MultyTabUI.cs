/*
 * Keeps a per-child array of toggle states for a tab bar and forwards toggle changes to a single
 * callback, by index or by name, that the caller registers through one of the Initialize
 * overloads.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MultyTabUI : MonoBehaviour
{
    [HideInInspector]
    public int maxTogglneNum = 2;
    public int currentToggleNum;
    public bool[] toggles;

    private System.Action<int, bool> onToggleChangeIndex;
    private System.Action<string, bool> onToggleChangeString;

    public void SetMaxToggleNum(int num)
    {
        this.maxTogglneNum = num;
    }

    /// <summary>
    /// Resets the state array to one false entry per child transform and stores the index callback;
    /// the string callback is left as it was.
    /// </summary>
    public void Initialize(System.Action<int, bool> onToggleChangeIndex)
    {
        currentToggleNum = 0;
        this.toggles = new bool[transform.childCount];
        for (int num = 0; num < toggles.Length; num++)
        {
            this.toggles[num] = false;
        }

        this.onToggleChangeIndex = onToggleChangeIndex;
    }

    public void Initialize(System.Action<string, bool> onToggleChangeString)
    {
        currentToggleNum = 0;
        this.toggles = new bool[transform.childCount];
        for (int num = 0; num < toggles.Length; num++)
        {
            this.toggles[num] = false;
        }
        this.onToggleChangeString = onToggleChangeString;
    }

    /// <summary>
    /// Does nothing until the matching Initialize overload has set this callback.
    /// </summary>
    public void OnValueChangedIndex(int index, bool isOn)
    {
        if(this.onToggleChangeIndex != null)
        {
            this.onToggleChangeIndex(index, isOn);
        }
    }

    public void OnValueChangedString(string name, bool isOn)
    {
        if(this.onToggleChangeString != null)
        {
            this.onToggleChangeString(name, isOn);
        }
    }
}
