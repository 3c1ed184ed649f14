/// <summary>
/// Row of ScreenShotItemTable, which GameData keys by string. The game reads no field of it.
/// </summary>
public class ScreenShotItemData
{
}
