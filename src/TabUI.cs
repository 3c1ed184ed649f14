using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of tab toggles under this object; the selected tab is told by its place in the row.
/// </summary>
public class TabUI : MonoBehaviour
{
    /// <summary>
    /// Index of the toggle that is on, in the order GetComponentsInChildren gives them (the order
    /// the tabs were made in), or -1 when none is on.
    /// </summary>
    public int getSelectedSlot()
    {
        Toggle[] toggles = GetComponentsInChildren<Toggle>();
        for (int i = 0; i < toggles.Length; i++)
        {
            if (toggles[i].isOn)
            {
                return i;
            }
        }
        return -1;
    }
}
