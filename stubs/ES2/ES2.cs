// Replacement of the Easy Save 2 plug-in's API, written from the game's calls: the static file checks.
using System.IO;

public static class ES2
{
    /// <summary>
    /// "name" is true when the file exists; "name?tag=TAG" when the file exists and holds that tag.
    /// </summary>
    public static bool Exists(string path)
    {
        int q = path.IndexOf(ES2Format.TagQuery);
        if (q < 0)
        {
            return File.Exists(ES2Format.FullPath(path, null));
        }
        string tag = path.Substring(q + ES2Format.TagQuery.Length);
        return ES2Format.LoadBlocks(ES2Format.FullPath(path.Substring(0, q), null)).ContainsKey(tag);
    }
}
