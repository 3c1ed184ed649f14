/// <summary>
/// What the main UI fade leaves on screen: hideAll fades every main UI group, showScreenShotUI
/// keeps the screenshot button shown while the rest fades.
/// </summary>
public enum UI_hideMode
{
    hideAll,
    showScreenShotUI,
}
