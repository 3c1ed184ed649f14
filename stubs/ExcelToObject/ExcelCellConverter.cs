// Replacement of the ExcelToObject table reader (written from the game's own calls), handing on
// to the ExcelDataReader package for the .xlsx work. This file turns cell text into field values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace ExcelToObject
{
    /// <summary>
    /// Cell rules. A cell is read as trimmed text: a number cell as its invariant-culture text
    /// (a whole number without ".0"), a true/false cell as "True"/"False", a date as ISO 8601.
    /// The text then becomes the field's type:
    /// - an array T[] or a List&lt;T&gt;: the text split on commas, each part trimmed and
    ///   converted to T; empty parts are dropped ("a, b," gives { "a", "b" });
    /// - a Dictionary&lt;K,V&gt;: "name:value,name:value", each pair split at its first colon,
    ///   name and value trimmed and converted to K and V; empty pairs are dropped;
    /// - anything else: the type's TypeConverter (TypeDescriptor.GetConverter), which covers
    ///   string, the number types, bool ("true"/"false", any case), enums (member name, any case,
    ///   or its number) and types carrying [TypeConverter] such as the game's ScInt/ScFloat/
    ///   ScLong/ScString.
    /// </summary>
    public static class ExcelCellConverter
    {
        public static string CellText(object cell)
        {
            if (cell == null || cell is DBNull)
                return string.Empty;
            if (cell is double d)
            {
                if (d == Math.Floor(d) && Math.Abs(d) < 1e15)
                    return d.ToString("0", CultureInfo.InvariantCulture);
                return d.ToString("R", CultureInfo.InvariantCulture);
            }
            if (cell is DateTime dt)
                return dt.ToString("s", CultureInfo.InvariantCulture);
            return (System.Convert.ToString(cell, CultureInfo.InvariantCulture) ?? string.Empty).Trim();
        }

        public static object Convert(string text, Type type)
        {
            text = text.Trim();

            if (type.IsArray && type.GetArrayRank() == 1)
            {
                Type elementType = type.GetElementType();
                List<string> parts = SplitList(text);
                Array array = Array.CreateInstance(elementType, parts.Count);
                for (int i = 0; i < parts.Count; i++)
                    array.SetValue(FromConverter(parts[i], elementType), i);
                return array;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type elementType = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (string part in SplitList(text))
                    list.Add(FromConverter(part, elementType));
                return list;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                Type[] args = type.GetGenericArguments();
                var dictionary = (IDictionary)Activator.CreateInstance(type);
                foreach (string part in SplitList(text))
                {
                    int colon = part.IndexOf(':');
                    if (colon < 0)
                        throw new FormatException("\"" + part + "\" is not name:value");
                    object key = FromConverter(part.Substring(0, colon).Trim(), args[0]);
                    object value = FromConverter(part.Substring(colon + 1).Trim(), args[1]);
                    dictionary[key] = value;
                }
                return dictionary;
            }

            return FromConverter(text, type);
        }

        static List<string> SplitList(string text)
        {
            var parts = new List<string>();
            foreach (string part in text.Split(','))
            {
                string trimmed = part.Trim();
                if (trimmed.Length > 0)
                    parts.Add(trimmed);
            }
            return parts;
        }

        static object FromConverter(string text, Type type)
        {
            if (type == typeof(string))
                return text;
            TypeConverter converter = TypeDescriptor.GetConverter(type);
            if (converter == null || !converter.CanConvertFrom(typeof(string)))
                throw new NotSupportedException("no TypeConverter from string to " + type.FullName);
            return converter.ConvertFrom(null, CultureInfo.InvariantCulture, text);
        }
    }
}
