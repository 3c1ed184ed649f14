// Replacement of the Easy Save 2 plug-in's API, written from the game's calls: where a file is read from.
public class ES2Settings
{
    public enum SaveLocation { File, Resources }

    /// <summary>File: under Application.persistentDataPath. Resources: under the Resources folder beside the build output.</summary>
    public SaveLocation saveLocation = SaveLocation.File;
}
