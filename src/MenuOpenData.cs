using System;

/// <summary>Whether a menu is still locked by the tutorial and whether it has not been opened yet.</summary>
[Serializable]
public class MenuOpenData
{
    public bool isLocked = true;
    public bool isFirstOpen = true;
}
