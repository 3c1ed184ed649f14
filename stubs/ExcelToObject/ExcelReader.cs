// Replacement of the ExcelToObject table reader (written from the game's own calls), handing on
// to the ExcelDataReader package for the .xlsx work.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using ExcelDataReader;

namespace ExcelToObject
{
    /// <summary>
    /// Reads the sheets of an .xlsx workbook into objects. In each sheet the first row holds the
    /// column names and every later row becomes one object of the row type: each public instance
    /// field whose name matches a column is filled from that row's cell (cell rules in
    /// <see cref="ExcelCellConverter"/>). Columns without a field and fields without a column are
    /// left alone; so is a field whose cell is empty. Rows whose cells are all empty are skipped.
    /// </summary>
    public class ExcelReader
    {
        // Sheet name -> rows (the header row first), each cell as trimmed text ("" when empty).
        readonly Dictionary<string, List<string[]>> sheets = new Dictionary<string, List<string[]>>();

        static ExcelReader()
        {
            // ExcelDataReader's configuration asks for code page 1252 (its fallback for old .xls
            // text) even for .xlsx; on .NET that page comes from the code-pages provider, which
            // is part of the shared framework.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public ExcelReader(byte[] bytes)
        {
            if (bytes == null)
                throw new ArgumentNullException(nameof(bytes));

            using (var stream = new MemoryStream(bytes, false))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    var rows = new List<string[]>();
                    while (reader.Read())
                    {
                        var row = new string[reader.FieldCount];
                        for (int i = 0; i < row.Length; i++)
                            row[i] = ExcelCellConverter.CellText(reader.GetValue(i));
                        rows.Add(row);
                    }
                    if (!sheets.ContainsKey(reader.Name))
                        sheets.Add(reader.Name, rows);
                } while (reader.NextResult());
            }
        }

        /// <summary>The rows of the sheet, in order.</summary>
        public List<T> ReadList<T>(string sheetName)
        {
            var list = new List<T>();
            foreach (var row in ReadRows<T>(sheetName))
                list.Add(row.Value);
            return list;
        }

        /// <summary>The rows of the sheet keyed by <paramref name="keySelector"/>; a key met twice throws.</summary>
        public Dictionary<TKey, TValue> ReadDictionary<TKey, TValue>(string sheetName, Func<TValue, TKey> keySelector)
        {
            if (keySelector == null)
                throw new ArgumentNullException(nameof(keySelector));
            var dictionary = new Dictionary<TKey, TValue>();
            foreach (var row in ReadRows<TValue>(sheetName))
                Add(dictionary, keySelector(row.Value), row.Value, sheetName, row.Key);
            return dictionary;
        }

        /// <summary>
        /// The rows of the sheet keyed by each row's first-column cell, converted to TKey by the
        /// cell rules. A row whose first cell is empty has no key and is left out; a key met twice
        /// throws.
        /// </summary>
        public Dictionary<TKey, TValue> ReadDictionary<TKey, TValue>(string sheetName)
        {
            var dictionary = new Dictionary<TKey, TValue>();
            List<string[]> rows = GetSheet(sheetName);
            foreach (var row in ReadRows<TValue>(sheetName))
            {
                string keyText = Cell(rows[row.Key], 0);
                if (keyText.Length == 0)
                    continue;
                TKey key;
                try
                {
                    key = (TKey)ExcelCellConverter.Convert(keyText, typeof(TKey));
                }
                catch (Exception e)
                {
                    throw new FormatException(Where(sheetName, row.Key, "key") + ": cannot read \"" + keyText + "\" as " + typeof(TKey).Name + ": " + e.Message, e);
                }
                Add(dictionary, key, row.Value, sheetName, row.Key);
            }
            return dictionary;
        }

        // Each data row as (index into the sheet's rows, object), in order; blank rows skipped.
        IEnumerable<KeyValuePair<int, T>> ReadRows<T>(string sheetName)
        {
            List<string[]> rows = GetSheet(sheetName);
            var result = new List<KeyValuePair<int, T>>();
            if (rows.Count == 0)
                return result;

            string[] header = rows[0];
            var columns = new FieldInfo[header.Length];
            for (int c = 0; c < header.Length; c++)
                columns[c] = FindField(typeof(T), header[c]);

            for (int r = 1; r < rows.Count; r++)
            {
                string[] cells = rows[r];
                if (Array.TrueForAll(cells, s => s.Length == 0))
                    continue;

                object item = Activator.CreateInstance(typeof(T));
                for (int c = 0; c < columns.Length; c++)
                {
                    FieldInfo field = columns[c];
                    string text = Cell(cells, c);
                    if (field == null || text.Length == 0)
                        continue;
                    object value;
                    try
                    {
                        value = ExcelCellConverter.Convert(text, field.FieldType);
                    }
                    catch (Exception e)
                    {
                        throw new FormatException(Where(sheetName, r, header[c]) + ": cannot read \"" + text + "\" as " + field.FieldType.Name + ": " + e.Message, e);
                    }
                    field.SetValue(item, value);
                }
                result.Add(new KeyValuePair<int, T>(r, (T)item));
            }
            return result;
        }

        List<string[]> GetSheet(string sheetName)
        {
            List<string[]> rows;
            if (sheetName != null && sheets.TryGetValue(sheetName, out rows))
                return rows;
            foreach (var pair in sheets)
                if (string.Equals(pair.Key, sheetName, StringComparison.OrdinalIgnoreCase))
                    return pair.Value;
            throw new KeyNotFoundException("ExcelReader: the workbook has no sheet named \"" + sheetName + "\".");
        }

        // A public instance field named by the column: the exact name first, else ignoring case.
        static FieldInfo FindField(Type type, string column)
        {
            if (string.IsNullOrEmpty(column))
                return null;
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            return type.GetField(column, flags) ?? type.GetField(column, flags | BindingFlags.IgnoreCase);
        }

        static string Cell(string[] cells, int column)
        {
            return column < cells.Length ? cells[column] : string.Empty;
        }

        static void Add<TKey, TValue>(Dictionary<TKey, TValue> dictionary, TKey key, TValue value, string sheetName, int row)
        {
            if (key == null)
                throw new ArgumentNullException("key", Where(sheetName, row, "key") + ": the row has no key.");
            if (dictionary.ContainsKey(key))
                throw new ArgumentException(Where(sheetName, row, "key") + ": the key \"" + key + "\" is already in the table.");
            dictionary.Add(key, value);
        }

        // Rows are numbered as Excel shows them (the header is row 1).
        static string Where(string sheetName, int row, string column)
        {
            return "ExcelReader: sheet \"" + sheetName + "\", row " + (row + 1).ToString(CultureInfo.InvariantCulture) + ", column \"" + column + "\"";
        }
    }
}
