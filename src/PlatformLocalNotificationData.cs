/// <summary>
/// Row of PlatformLocalNotificationTable, which GameData keys by int (the same number as key).
/// </summary>
public class PlatformLocalNotificationData
{
    public int key;
    public int hours;
    public int minutes;
    public string title;
    public string body;
    public string icon;
    public string iconSmall;
}
