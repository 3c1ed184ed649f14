/// <summary>
/// Row of EventDialogList, which GameData keeps as a list.
/// </summary>
public class EventDialogData
{
    public int id;
    public string imageStr;
    public string message;
}
