// Replacement of the Easy Save 2 plug-in's API, written from the game's calls: reading values from a file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;

/// <summary>
/// Reads the values that ES2Writer wrote, by the same rules (see ES2Writer.WriteValue). An untagged
/// read takes the next value of the current block (at first the untagged block); a tagged read starts
/// at the beginning of that tag's block. A missing file or tag throws when read.
/// </summary>
public class ES2Reader : IDisposable
{
    /// <summary>The line stream all values are read from.</summary>
    public ES2LineReader reader;

    readonly OrderedDictionary<string, List<string>> blocks;

    ES2Reader(string fullPath)
    {
        blocks = ES2Format.LoadBlocks(fullPath);
        reader = new ES2LineReader(fullPath, File.Exists(fullPath));
        if (blocks.TryGetValue("", out List<string> untagged))
        {
            reader.lines = untagged;
        }
    }

    public static ES2Reader Create(string path)
    {
        return new ES2Reader(ES2Format.FullPath(path, null));
    }

    public static ES2Reader Create(string path, ES2Settings settings)
    {
        return new ES2Reader(ES2Format.FullPath(path, settings));
    }

    public bool TagExists(string tag)
    {
        return blocks.ContainsKey(tag);
    }

    public T Read<T>() { return (T)ReadValue(typeof(T)); }
    public T Read<T>(string tag) { Seek(tag); return Read<T>(); }
    public T[] ReadArray<T>() { return (T[])ReadValue(typeof(T[])); }
    public T[] ReadArray<T>(string tag) { Seek(tag); return ReadArray<T>(); }
    public List<T> ReadList<T>() { return (List<T>)ReadValue(typeof(List<T>)); }
    public List<T> ReadList<T>(string tag) { Seek(tag); return ReadList<T>(); }
    public Dictionary<TKey, TValue> ReadDictionary<TKey, TValue>() { return (Dictionary<TKey, TValue>)ReadValue(typeof(Dictionary<TKey, TValue>)); }
    public Dictionary<TKey, TValue> ReadDictionary<TKey, TValue>(string tag) { Seek(tag); return ReadDictionary<TKey, TValue>(); }
    public T[,] Read2DArray<T>() { return (T[,])ReadValue(typeof(T[,])); }
    public T[,] Read2DArray<T>(string tag) { Seek(tag); return Read2DArray<T>(); }

    /// <summary>
    /// Reads the next class value into the existing object c: through its registered ES2Type's
    /// Read(reader, c), else field by field. A stored null leaves c as it is.
    /// </summary>
    public void Read<T>(T c)
    {
        Type type = typeof(T);
        if (type.IsValueType || c == null)
        {
            throw new NotSupportedException("ES2: Read(object) fills an existing class object");
        }
        if (!ReadClassStart())
        {
            return;
        }
        ES2Type es2Type = ES2Type.Get(type);
        if (es2Type != null)
        {
            es2Type.Read(this, c);
        }
        else
        {
            ReadFields(type, c);
        }
        ReadClassEnd();
    }

    /// <summary>
    /// This Dispose does nothing, unlike Easy Save 2's reader, which closes its underlying stream.
    /// Here the constructor has already read the whole file into blocks, so no stream is held open.
    /// </summary>
    public void Dispose()
    {
    }

    void Seek(string tag)
    {
        if (!blocks.TryGetValue(tag, out List<string> lines))
        {
            throw new KeyNotFoundException("ES2: no tag '" + tag + "' in " + reader.path);
        }
        reader.lines = lines;
        reader.position = 0;
        reader.block = tag;
    }

    /// <summary>One value of the given static type; the rules mirror ES2Writer.WriteValue.</summary>
    internal object ReadValue(Type type)
    {
        ES2Type es2Type = ES2Type.Get(type);
        if (es2Type != null)
        {
            if (type.IsValueType)
            {
                return es2Type.Read(this);
            }
            if (!ReadClassStart())
            {
                return null;
            }
            object read = es2Type.Read(this);
            ReadClassEnd();
            return read;
        }
        if (type == typeof(string))
        {
            return ES2Format.Unescape(reader.ReadLine());
        }
        if (type == typeof(float))
        {
            return float.Parse(reader.ReadLine(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
        if (type == typeof(double))
        {
            return double.Parse(reader.ReadLine(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
        if (type.IsPrimitive)
        {
            return Convert.ChangeType(reader.ReadLine(), type, CultureInfo.InvariantCulture);
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, reader.ReadLine());
        }
        if (type == typeof(DateTime))
        {
            return DateTime.Parse(reader.ReadLine(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }
        if (ES2Format.HasStringConverter(type))
        {
            string text = ES2Format.Unescape(reader.ReadLine());
            if (text == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            return TypeDescriptor.GetConverter(type).ConvertFrom(null, CultureInfo.InvariantCulture, text);
        }
        if (type.IsArray || ES2Format.IsGeneric(type, typeof(List<>)) || ES2Format.IsGeneric(type, typeof(Dictionary<,>)))
        {
            string first = reader.ReadLine();
            return first == ES2Format.Null ? null : ReadCollection(type, ParseCount(first));
        }
        if (type.IsValueType)
        {
            object row = Activator.CreateInstance(type);
            ReadFields(type, row);
            return row;
        }
        if (!ReadClassStart())
        {
            return null;
        }
        object instance = Activator.CreateInstance(type, true);
        ReadFields(type, instance);
        ReadClassEnd();
        return instance;
    }

    object ReadCollection(Type type, int count)
    {
        if (type.IsArray)
        {
            Type element = type.GetElementType();
            if (type.GetArrayRank() == 1)
            {
                Array array = Array.CreateInstance(element, count);
                for (int i = 0; i < count; i++) array.SetValue(ReadValue(element), i);
                return array;
            }
            if (type.GetArrayRank() == 2)
            {
                int columns = ParseCount(reader.ReadLine());
                Array array = Array.CreateInstance(element, count, columns);
                for (int i = 0; i < count; i++)
                    for (int j = 0; j < columns; j++)
                        array.SetValue(ReadValue(element), i, j);
                return array;
            }
            throw new NotSupportedException("ES2: arrays of rank " + type.GetArrayRank());
        }
        Type[] args = type.GetGenericArguments();
        if (args.Length == 1)
        {
            var list = (IList)Activator.CreateInstance(type, count);
            for (int i = 0; i < count; i++) list.Add(ReadValue(args[0]));
            return list;
        }
        var dictionary = (IDictionary)Activator.CreateInstance(type, count);
        for (int i = 0; i < count; i++)
        {
            object key = ReadValue(args[0]);
            dictionary.Add(key, ReadValue(args[1]));
        }
        return dictionary;
    }

    void ReadFields(Type type, object target)
    {
        foreach (FieldInfo field in ES2Format.Fields(type))
        {
            field.SetValue(target, ReadValue(field.FieldType));
        }
    }

    int ParseCount(string line)
    {
        return int.Parse(line, NumberStyles.Integer, CultureInfo.InvariantCulture);
    }

    /// <summary>False for a stored null ("\0"); otherwise consumes the "{" that opens a class value.</summary>
    bool ReadClassStart()
    {
        string line = reader.ReadLine();
        if (line == ES2Format.Null)
        {
            return false;
        }
        Expect(ES2Format.ClassStart, line);
        return true;
    }

    void ReadClassEnd()
    {
        Expect(ES2Format.ClassEnd, reader.ReadLine());
    }

    void Expect(string expected, string line)
    {
        if (line != expected)
        {
            throw new FormatException("ES2: expected '" + expected + "' but found '" + line + "' at line " + reader.position
                + " of " + (reader.block.Length == 0 ? "the untagged block" : "tag '" + reader.block + "'") + " in " + reader.path);
        }
    }
}
