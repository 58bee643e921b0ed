using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace ContentParser
{
    /// <summary>
    /// Plain-text configuration files shared by the parsers. A file holds sections; each section is
    /// a "[NAME]" line, a "VERSION=x" line and "KEY=v1,v2,..." lines up to the next "[" line.
    /// Blank lines and lines starting with ';' or '#' are skipped. Numbers use the invariant
    /// culture; a text field is always the last one, so it may hold commas.
    /// </summary>
    internal static class CfgFile
    {
        /// <summary>
        /// A relative name that does not exist from the working folder is looked up in the
        /// application base folder, where the catalogues are copied beside VWSDK.dll.
        /// </summary>
        internal static string locate(string file)
        {
            if (Path.IsPathRooted(file) || File.Exists(file))
            {
                return file;
            }
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
        }

        /// <summary>
        /// Returns the data lines of a section as (key, value) pairs, or null when the file or the
        /// section is missing. version is "" when the section has no VERSION line.
        /// </summary>
        internal static List<KeyValuePair<string, string>> readSection(string file, string section, out string version)
        {
            version = "";
            file = locate(file);
            if (!File.Exists(file))
            {
                return null;
            }
            string header = "[" + section + "]";
            List<KeyValuePair<string, string>> items = null;
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string text = line.Trim();
                if (text.StartsWith("["))
                {
                    if (items != null)
                    {
                        break;
                    }
                    if (text == header)
                    {
                        items = new List<KeyValuePair<string, string>>();
                    }
                    continue;
                }
                if (items == null || text.Length == 0 || text.StartsWith(";") || text.StartsWith("#"))
                {
                    continue;
                }
                int eq = line.IndexOf('=');
                if (eq < 0)
                {
                    continue;
                }
                string key = line.Substring(0, eq).Trim();
                string value = line.Substring(eq + 1);
                if (key == "VERSION")
                {
                    version = value.Trim();
                }
                else
                {
                    items.Add(new KeyValuePair<string, string>(key, value));
                }
            }
            return items;
        }

        /// <summary>
        /// Replaces the section (or appends it when absent) with the given lines under the given
        /// version; the other sections of the file are kept as they are.
        /// </summary>
        internal static void writeSection(string file, string section, string version, List<string> lines)
        {
            file = locate(file);
            List<string> all = new List<string>();
            if (File.Exists(file))
            {
                all.AddRange(File.ReadAllLines(file, Encoding.UTF8));
            }
            string header = "[" + section + "]";
            int start = all.FindIndex(l => l.Trim() == header);
            int end = all.Count;
            if (start >= 0)
            {
                for (int i = start + 1; i < all.Count; i++)
                {
                    if (all[i].Trim().StartsWith("["))
                    {
                        end = i;
                        break;
                    }
                }
                all.RemoveRange(start, end - start);
            }
            else
            {
                start = all.Count;
            }
            List<string> block = new List<string>();
            block.Add(header);
            block.Add("VERSION=" + version);
            block.AddRange(lines);
            all.InsertRange(start, block);
            File.WriteAllLines(file, all, new UTF8Encoding(false));
        }

        /// <summary>
        /// Splits a value into count fields; the last one keeps any further commas.
        /// </summary>
        internal static string[] fields(string value, int count)
        {
            return value.Split(new char[] { ',' }, count);
        }

        internal static int toInt(string s)
        {
            return int.Parse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        internal static double toDouble(string s)
        {
            return double.Parse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Joins numbers (invariant culture) and a final text field with commas.
        /// </summary>
        internal static string join(string text, params object[] numbers)
        {
            StringBuilder sb = new StringBuilder();
            foreach (object n in numbers)
            {
                // "R" keeps a double exact when read back.
                if (n is double)
                    sb.Append(((double)n).ToString("R", CultureInfo.InvariantCulture));
                else
                    sb.Append(Convert.ToString(n, CultureInfo.InvariantCulture));
                sb.Append(',');
            }
            sb.Append(text);
            return sb.ToString();
        }
    }
}
