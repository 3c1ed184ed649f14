/// <summary>
/// Row of ScreenShotItemTable, which GameData keys by string. src reads no field of it.
/// </summary>
public class ScreenShotItemData
{
}
