// Replacement of the Easy Save 2 plug-in's API, written from the game's calls: writing values to a file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

/// <summary>
/// Collects values in blocks and writes the file on Save. The file's other tags are kept: writing a
/// tag replaces that tag's block, and the first untagged write replaces the untagged block.
/// Value rules are in WriteValue; ES2Reader.ReadValue mirrors them.
/// </summary>
public class ES2Writer : IDisposable
{
    readonly string fullPath;
    readonly OrderedDictionary<string, List<string>> blocks;
    List<string> current;
    bool untaggedStarted;
    int depth;

    ES2Writer(string fullPath)
    {
        this.fullPath = fullPath;
        blocks = ES2Format.LoadBlocks(fullPath);
    }

    public static ES2Writer Create(string path)
    {
        return new ES2Writer(ES2Format.FullPath(path, null));
    }

    public void Write<T>(T value) { Begin(null); WriteValue(typeof(T), value); }
    public void Write<T>(T[] value) { Begin(null); WriteValue(typeof(T[]), value); }
    public void Write<T>(T[,] value) { Begin(null); WriteValue(typeof(T[,]), value); }
    public void Write<T>(List<T> value) { Begin(null); WriteValue(typeof(List<T>), value); }
    public void Write<TKey, TValue>(Dictionary<TKey, TValue> value) { Begin(null); WriteValue(typeof(Dictionary<TKey, TValue>), value); }

    public void Write<T>(T value, string tag) { Begin(tag); WriteValue(typeof(T), value); }
    public void Write<T>(T[] value, string tag) { Begin(tag); WriteValue(typeof(T[]), value); }
    public void Write<T>(List<T> value, string tag) { Begin(tag); WriteValue(typeof(List<T>), value); }

    /// <summary>Writes the file (creating its folder). checkForErrors is not used.</summary>
    public void Save(bool checkForErrors)
    {
        var sb = new StringBuilder();
        if (blocks.TryGetValue("", out List<string> untagged))
        {
            foreach (string line in untagged)
            {
                sb.Append(line).Append('\n');
            }
        }
        foreach (KeyValuePair<string, List<string>> block in blocks)
        {
            if (block.Key.Length == 0)
            {
                continue;
            }
            sb.Append(ES2Format.TagHeader).Append(block.Key).Append('\n');
            foreach (string line in block.Value)
            {
                sb.Append(line).Append('\n');
            }
        }
        Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
        File.WriteAllText(fullPath, sb.ToString(), new UTF8Encoding(false));
    }

    public void Dispose()
    {
    }

    /// <summary>
    /// Picks the block a top-level write goes to. Writes made by an ES2Type while it writes a value
    /// (depth > 0) stay in the current block.
    /// </summary>
    void Begin(string tag)
    {
        if (string.IsNullOrEmpty(tag))
        {
            if (depth > 0)
            {
                return;
            }
            if (!untaggedStarted)
            {
                blocks[""] = new List<string>();
                untaggedStarted = true;
            }
            current = blocks[""];
            return;
        }
        current = new List<string>();
        blocks[tag] = current;
    }

    void Line(string line)
    {
        current.Add(line);
    }

    /// <summary>
    /// One value of the given static type, in this order of rules:
    /// registered ES2Type (a class value framed by "{" and "}", or "\0" when null) / string (escaped, "\0" for null) /
    /// float and double ("R") / other primitives (invariant; bool True/False) / enum (name) / DateTime ("o") /
    /// [TypeConverter] type (escaped ToString, "\0" when it has no text) / null array, list, dictionary or class ("\0") /
    /// array (count, items) / 2D array (two dimensions, items row-major) / List (count, items) /
    /// Dictionary (count, key, value, key, value...) / other class ("{", public fields, "}") / other struct (public fields).
    /// </summary>
    internal void WriteValue(Type type, object value)
    {
        ES2Type es2Type = ES2Type.Get(type);
        if (es2Type != null)
        {
            if (!type.IsValueType && value == null)
            {
                Line(ES2Format.Null);
                return;
            }
            if (!type.IsValueType) Line(ES2Format.ClassStart);
            depth++;
            try
            {
                es2Type.Write(value, this);
            }
            finally
            {
                depth--;
            }
            if (!type.IsValueType) Line(ES2Format.ClassEnd);
            return;
        }
        if (type == typeof(string))
        {
            Line(ES2Format.Escape((string)value));
        }
        else if (type == typeof(float))
        {
            Line(((float)value).ToString("R", CultureInfo.InvariantCulture));
        }
        else if (type == typeof(double))
        {
            Line(((double)value).ToString("R", CultureInfo.InvariantCulture));
        }
        else if (type.IsPrimitive)
        {
            Line(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
        else if (type.IsEnum)
        {
            Line(value.ToString());
        }
        else if (type == typeof(DateTime))
        {
            Line(((DateTime)value).ToString("o", CultureInfo.InvariantCulture));
        }
        else if (ES2Format.HasStringConverter(type))
        {
            Line(ES2Format.Escape(ES2Format.ConverterText(value)));
        }
        else if (!type.IsValueType && value == null)
        {
            Line(ES2Format.Null);
        }
        else if (type.IsArray)
        {
            var array = (Array)value;
            Type element = type.GetElementType();
            if (type.GetArrayRank() == 1)
            {
                Line(array.Length.ToString(CultureInfo.InvariantCulture));
                foreach (object item in array) WriteValue(element, item);
            }
            else if (type.GetArrayRank() == 2)
            {
                Line(array.GetLength(0).ToString(CultureInfo.InvariantCulture));
                Line(array.GetLength(1).ToString(CultureInfo.InvariantCulture));
                for (int i = 0; i < array.GetLength(0); i++)
                    for (int j = 0; j < array.GetLength(1); j++)
                        WriteValue(element, array.GetValue(i, j));
            }
            else
            {
                throw new NotSupportedException("ES2: arrays of rank " + type.GetArrayRank());
            }
        }
        else if (ES2Format.IsGeneric(type, typeof(List<>)))
        {
            var list = (IList)value;
            Type element = type.GetGenericArguments()[0];
            Line(list.Count.ToString(CultureInfo.InvariantCulture));
            foreach (object item in list) WriteValue(element, item);
        }
        else if (ES2Format.IsGeneric(type, typeof(Dictionary<,>)))
        {
            var dictionary = (IDictionary)value;
            Type[] args = type.GetGenericArguments();
            Line(dictionary.Count.ToString(CultureInfo.InvariantCulture));
            foreach (DictionaryEntry entry in dictionary)
            {
                WriteValue(args[0], entry.Key);
                WriteValue(args[1], entry.Value);
            }
        }
        else
        {
            if (!type.IsValueType) Line(ES2Format.ClassStart);
            foreach (FieldInfo field in ES2Format.Fields(type))
            {
                WriteValue(field.FieldType, field.GetValue(value));
            }
            if (!type.IsValueType) Line(ES2Format.ClassEnd);
        }
    }
}
