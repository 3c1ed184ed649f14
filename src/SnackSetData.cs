/// <summary>
/// Row of snackSetTable, which GameData keys by string. snack1 holds keys of snackTable.
/// </summary>
public class SnackSetData
{
    public string[] snack1;
}
