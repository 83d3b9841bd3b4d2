using System;
using System.Collections.Generic;
using System.IO;

namespace GX6100_Program_Loader
{
    /// <summary>
    /// The program's INI file: plain [SECTION] and KEY=VALUE lines. Every write goes to the file at
    /// once and keeps every other section and key.
    /// </summary>
    public class IniFile
    {
        string m_Path;

        public IniFile(string path)
        {
            m_Path = path;
        }

        /// <summary>
        /// The value of key in section, or defaultValue when the key is missing.
        /// </summary>
        public string GetValue(string section, string key, string defaultValue)
        {
            List<string> lines = ReadLines();
            int end;
            int index = FindKey(lines, section, key, out end);
            if (index < 0)
            {
                return defaultValue;
            }
            return lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// "" for a missing key. Setting writes the file, creating it, the section or the key as
        /// needed.
        /// </summary>
        public string this[string section, string key]
        {
            get
            {
                return GetValue(section, key, "");
            }
            set
            {
                List<string> lines = ReadLines();
                int end;
                int index = FindKey(lines, section, key, out end);
                if (index >= 0)
                {
                    lines[index] = key + "=" + value;
                }
                else
                {
                    // セクションが無ければ末尾に追加
                    if (end < 0)
                    {
                        lines.Add("[" + section + "]");
                        end = lines.Count;
                    }
                    lines.Insert(end, key + "=" + value);
                }
                File.WriteAllLines(m_Path, lines.ToArray());
            }
        }

        private List<string> ReadLines()
        {
            if (!File.Exists(m_Path))
            {
                return new List<string>();
            }
            return new List<string>(File.ReadAllLines(m_Path));
        }

        /// <summary>
        /// The index of key's line in section, or -1. end is where a new key of the section goes,
        /// or -1 when the section is missing. Names match in any letter case, as in Windows INI
        /// files.
        /// </summary>
        private static int FindKey(List<string> lines, string section, string key, out int end)
        {
            end = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    if (inSection)
                    {
                        end = i + 1;
                    }
                }
                else if (inSection && line.Contains("="))
                {
                    end = i + 1;
                    if (string.Equals(line.Substring(0, line.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
    }
}
