// Replacement of the Easy Save 2 plug-in's API, written from the game's calls: the shared rules of the text format.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

/// <summary>
/// A file is UTF-8 text, one value per line ("\n" line ends). Lines before the first header hold the
/// untagged values; each header line "#tag NAME" starts the block of that tag's values. No value line
/// starts with "#tag " (a string that does is written "\#tag ..."), so headers are never confused with values.
/// </summary>
internal static class ES2Format
{
    internal const string TagQuery = "?tag=";
    internal const string TagHeader = "#tag ";
    internal const string Null = "\\0";
    internal const string ClassStart = "{";
    internal const string ClassEnd = "}";

    static readonly ConcurrentDictionary<Type, FieldInfo[]> fieldCache = new ConcurrentDictionary<Type, FieldInfo[]>();

    internal static string FullPath(string path, ES2Settings settings)
    {
        if (settings != null && settings.saveLocation == ES2Settings.SaveLocation.Resources)
        {
            return Path.Combine(AppContext.BaseDirectory, "Resources", path);
        }
        return Path.Combine(UnityEngine.Application.persistentDataPath, path);
    }

    /// <summary>The file's blocks in file order; "" is the untagged block. A missing file has none.</summary>
    internal static OrderedDictionary<string, List<string>> LoadBlocks(string fullPath)
    {
        var blocks = new OrderedDictionary<string, List<string>>();
        if (!File.Exists(fullPath))
        {
            return blocks;
        }
        string text = File.ReadAllText(fullPath, Encoding.UTF8);
        string[] lines = text.Split('\n');
        int count = text.EndsWith("\n") ? lines.Length - 1 : lines.Length;
        List<string> current = null;
        for (int i = 0; i < count; i++)
        {
            string line = lines[i].EndsWith("\r") ? lines[i].Substring(0, lines[i].Length - 1) : lines[i];
            if (line.StartsWith(TagHeader))
            {
                current = new List<string>();
                blocks[line.Substring(TagHeader.Length)] = current;
            }
            else
            {
                if (current == null)
                {
                    current = new List<string>();
                    blocks[""] = current;
                }
                current.Add(line);
            }
        }
        return blocks;
    }

    internal static string Escape(string s)
    {
        if (s == null)
        {
            return Null;
        }
        var sb = new StringBuilder(s.Length + 2);
        if (s.StartsWith(TagHeader))
        {
            sb.Append('\\');
        }
        foreach (char c in s)
        {
            switch (c)
            {
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                default: sb.Append(c); break;
            }
        }
        return sb.ToString();
    }

    internal static string Unescape(string line)
    {
        if (line == Null)
        {
            return null;
        }
        if (line.IndexOf('\\') < 0)
        {
            return line;
        }
        var sb = new StringBuilder(line.Length);
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (c == '\\' && i + 1 < line.Length)
            {
                char next = line[i + 1];
                if (next == '\\' || next == '#') { sb.Append(next); i++; continue; }
                if (next == 'n') { sb.Append('\n'); i++; continue; }
                if (next == 'r') { sb.Append('\r'); i++; continue; }
            }
            sb.Append(c);
        }
        return sb.ToString();
    }

    /// <summary>A type marked [TypeConverter] whose converter reads strings (ScInt, ScFloat, ScLong, ScString).</summary>
    internal static bool HasStringConverter(Type type)
    {
        return type.IsDefined(typeof(TypeConverterAttribute), true)
            && TypeDescriptor.GetConverter(type).CanConvertFrom(typeof(string));
    }

    /// <summary>The text of a converter value; null when there is none (a null value, or an unset ScString whose ToString fails).</summary>
    internal static string ConverterText(object value)
    {
        try
        {
            return value?.ToString();
        }
        catch (NullReferenceException)
        {
            return null;
        }
    }

    internal static bool IsGeneric(Type type, Type definition)
    {
        return type.IsGenericType && type.GetGenericTypeDefinition() == definition;
    }

    /// <summary>
    /// The public instance fields that make up a row, base class first, each class in declaration order.
    /// Left out: fields declared by the engine's own object classes, fields holding engine objects or
    /// delegates, and [NonSerialized] fields. Properties are never written.
    /// </summary>
    internal static FieldInfo[] Fields(Type type)
    {
        return fieldCache.GetOrAdd(type, t => t.GetFields(BindingFlags.Public | BindingFlags.Instance)
            .Where(f => !(IsEngineObject(f.DeclaringType) && (f.DeclaringType.Namespace ?? "").StartsWith("UnityEngine")))
            .Where(f => !IsEngineObject(f.FieldType) && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsDefined(typeof(NonSerializedAttribute), false))
            .OrderBy(f => Depth(f.DeclaringType))
            .ThenBy(f => f.MetadataToken)
            .ToArray());
    }

    static bool IsEngineObject(Type type)
    {
        return typeof(UnityEngine.Object).IsAssignableFrom(type);
    }

    static int Depth(Type type)
    {
        int depth = 0;
        for (Type t = type.BaseType; t != null; t = t.BaseType)
        {
            depth++;
        }
        return depth;
    }
}
