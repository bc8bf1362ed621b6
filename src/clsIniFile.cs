using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CysaZo
{
    /// <summary>
    /// Plain INI text file ("[section]" lines and "key=value" lines). Sections and keys are
    /// matched without regard to case, as the Windows profile functions do. Every call reads the
    /// file anew; a write rewrites it at once.
    /// </summary>
    public class clsIniFile
    {
        private readonly string path;

        public clsIniFile(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The default is returned only for a missing file, section or key; an existing key with
        /// an empty value gives "".
        /// </summary>
        public string ReadValue(string section, string key, string defaultValue)
        {
            List<string> lines = ReadLines();
            int idx = FindKey(lines, section, key, out _);
            if (idx < 0)
            {
                return defaultValue;
            }
            string line = lines[idx];
            return line.Substring(line.IndexOf('=') + 1).Trim();
        }

        public void IniWriteValue(string section, string key, string value)
        {
            List<string> lines = ReadLines();
            string entry = key + "=" + (value ?? "");
            int idx = FindKey(lines, section, key, out int sectionEnd);
            if (idx >= 0)
            {
                lines[idx] = entry;
            }
            else if (sectionEnd >= 0)
            {
                lines.Insert(sectionEnd, entry);
            }
            else
            {
                lines.Add("[" + section + "]");
                lines.Add(entry);
            }
            File.WriteAllLines(path, lines.ToArray(), Encoding.Default);
        }

        private List<string> ReadLines()
        {
            if (!File.Exists(path))
            {
                return new List<string>();
            }
            return new List<string>(File.ReadAllLines(path, Encoding.Default));
        }

        /// <summary>
        /// Index of the key's line, or -1. sectionEnd is the index after the section's last
        /// non-empty line (where a new key goes), or -1 when the section is missing.
        /// </summary>
        private static int FindKey(List<string> lines, string section, string key, out int sectionEnd)
        {
            sectionEnd = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    if (inSection)
                    {
                        sectionEnd = i + 1;
                    }
                    continue;
                }
                if (!inSection || line.Length == 0 || line.StartsWith(";"))
                {
                    continue;
                }
                sectionEnd = i + 1;
                int eq = line.IndexOf('=');
                if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
