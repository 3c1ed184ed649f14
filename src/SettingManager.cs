/// <summary>
/// File names shared by the managers that keep their own save files.
/// </summary>
public static class SettingManager
{
    public static string GRADUATION_ANIMAL_SAVE_DATA_FILENAME = "graduationDataManager.gd";
}
