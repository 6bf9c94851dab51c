/*
 * Loads the Localization text asset once, on construction, and splits it into CSV rows. Each data
 * row becomes a Key indexed under both "domain:key" and its id. The header's fourth and later
 * fields name the languages in column order. Every Key shares that one Languages array, so a
 * language's position in it matches its value's position. Find and FindById return null for an
 * unknown entry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Acme.Localization.Enums;
using UnityEngine;

namespace Acme.Localization
{
    /// <summary>
    /// The strings file (Resources/Localization.csv) in memory: columns Domain, Key, Id, then one column a
    /// language. Fields may be quoted, with "" for a quote inside.
    /// </summary>
    public class LocalizationCache
    {
        private readonly Dictionary<string, Key> _byName = new Dictionary<string, Key>();
        private readonly Dictionary<string, Key> _byId = new Dictionary<string, Key>();

        public LocalizationCache()
        {
            var rows = Parse(Resources.Load<TextAsset>("Localization").text);
            // The header needs at least three fields. With Domain, Key, Id, English, Russian the
            // array has 2 entries.
            Languages = new Language[rows[0].Count - 3];
            for (var i = 0; i < Languages.Length; i++)
            {
                // Each header name must match a Language member exactly, or Enum.Parse throws.
                Languages[i] = (Language) Enum.Parse(typeof(Language), rows[0][i + 3]);
            }

            for (var r = 1; r < rows.Count; r++)
            {
                var row = rows[r];
                // Every data row needs at least 3 + Languages.Length fields, or GetRange throws.
                // Any extra fields are ignored.
                var key = new Key(row[2], Languages, row.GetRange(3, Languages.Length).ToArray());
                // A repeated domain:key or id overwrites the earlier row's entry.
                _byName[row[0] + ":" + row[1]] = key;
                _byId[key.Id] = key;
            }
        }

        public Language[] Languages { get; private set; }

        public Key Find(string domain, string key)
        {
            Key result;
            return _byName.TryGetValue(domain + ":" + key, out result) ? result : null;
        }

        public Key FindById(string id)
        {
            Key result;
            return _byId.TryGetValue(id, out result) ? result : null;
        }

        /// <summary>
        /// Reads one character at a time. Outside quotes a comma ends a field, a newline ends a row
        /// and a CR is dropped. Inside quotes everything, commas and newlines included, is literal
        /// until the closing quote.
        /// </summary>
        private static List<List<string>> Parse(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            var quoted = false;
            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (quoted)
                {
                    // A doubled quote inside quotes is one escaped quote: "a""b" gives a"b, and i
                    // skips the second quote.
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"')
                {
                    // A quote can open quoting mid-field: x"y,z" yields the single field xy,z.
                    quoted = true;
                }
                else if (c == ',')
                {
                    row.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '\n')
                {
                    row.Add(field.ToString());
                    field.Clear();
                    rows.Add(row);
                    row = new List<string>();
                }
                else if (c != '\r')
                {
                    field.Append(c);
                }
            }

            // Adds a last row that has no trailing newline. A file ending in a newline leaves both
            // empty here and adds nothing.
            if (field.Length > 0 || row.Count > 0)
            {
                row.Add(field.ToString());
                rows.Add(row);
            }

            return rows;
        }
    }
}
