// Replacement of the Easy Save 2 plug-in's API, written from the game's calls: the raw value stream behind ES2Reader.reader.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// The lines of the block being read (the untagged block or one tag's block) and the position in it.
/// ES2Reader reads every value through it; ES2UserType_AnimalType reads its int with ReadInt32.
/// </summary>
public class ES2LineReader
{
    internal readonly string path;
    internal readonly bool fileExists;
    internal List<string> lines = new List<string>();
    internal int position;
    internal string block = "";

    internal ES2LineReader(string path, bool fileExists)
    {
        this.path = path;
        this.fileExists = fileExists;
    }

    public int ReadInt32()
    {
        return int.Parse(ReadLine(), NumberStyles.Integer, CultureInfo.InvariantCulture);
    }

    internal string ReadLine()
    {
        if (!fileExists)
        {
            throw new FileNotFoundException("ES2: no file " + path, path);
        }
        if (position >= lines.Count)
        {
            throw new EndOfStreamException("ES2: no more values in " + (block.Length == 0 ? "the untagged block" : "tag '" + block + "'") + " of " + path);
        }
        return lines[position++];
    }
}
