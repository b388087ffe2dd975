using System;
using System.Collections.Generic;
using System.IO;

namespace LabStocks
{
    /// <summary>
    /// Reads an option file of sections and keys:
    /// <code>
    /// [SECTION]
    /// key=value
    /// </code>
    /// Sections and keys match without regard to case; lines starting with ';' or '#' are
    /// comments. A missing file, section or key gives the caller's default.
    /// </summary>
    public class FileOption
    {
        private readonly Dictionary<string, Dictionary<string, string>> m_sections =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        private readonly string m_strFilePath;

        public FileOption(string strFilePath)
        {
            m_strFilePath = strFilePath;
            if (!File.Exists(strFilePath))
                return;
            Dictionary<string, string> section = null;
            foreach (string rawLine in File.ReadAllLines(strFilePath))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line[0] == ';' || line[0] == '#')
                    continue;
                if (line[0] == '[' && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2).Trim();
                    if (!m_sections.TryGetValue(name, out section))
                    {
                        section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        m_sections[name] = section;
                    }
                    continue;
                }
                int equal = line.IndexOf('=');
                if (section != null && equal > 0)
                    section[line.Substring(0, equal).Trim()] = line.Substring(equal + 1).Trim();
            }
        }

        /// <summary>
        /// Sets a key and writes the file at once: the key's line is replaced in place, a new key
        /// goes at the end of its section, a new section at the end of the file. Comments and the
        /// other lines stay.
        /// </summary>
        public void SetText(string strSection, string strKey, string strValue)
        {
            List<string> lines = File.Exists(m_strFilePath) ? new List<string>(File.ReadAllLines(m_strFilePath)) : new List<string>();
            string strLine = strKey + "=" + strValue;
            bool bInSection = false;
            int nInsert = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    if (bInSection)
                        break;
                    bInSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), strSection, StringComparison.OrdinalIgnoreCase);
                    if (bInSection)
                        nInsert = i + 1;
                    continue;
                }
                if (!bInSection || line.Length == 0 || line[0] == ';' || line[0] == '#')
                    continue;
                nInsert = i + 1;
                int equal = line.IndexOf('=');
                if (equal > 0 && string.Equals(line.Substring(0, equal).Trim(), strKey, StringComparison.OrdinalIgnoreCase))
                {
                    lines[i] = strLine;
                    nInsert = -2;
                    break;
                }
            }
            if (nInsert == -1)
            {
                lines.Add("[" + strSection + "]");
                lines.Add(strLine);
            }
            else if (nInsert >= 0)
                lines.Insert(nInsert, strLine);
            File.WriteAllLines(m_strFilePath, lines);

            if (!m_sections.TryGetValue(strSection, out var section))
            {
                section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                m_sections[strSection] = section;
            }
            section[strKey] = strValue;
        }

        public string GetText(string strSection, string strKey, string strDefault)
        {
            if (m_sections.TryGetValue(strSection, out var section) && section.TryGetValue(strKey, out var value))
                return value;
            return strDefault;
        }

        public int GetInt(string strSection, string strKey, int nDefault)
        {
            return int.TryParse(GetText(strSection, strKey, null), out int value) ? value : nDefault;
        }

        /// <summary>
        /// true, yes and 1 read as true; false, no and 0 as false; anything else as the default.
        /// </summary>
        public bool GetBool(string strSection, string strKey, bool bDefault)
        {
            switch ((GetText(strSection, strKey, "") ?? "").ToLowerInvariant())
            {
                case "true":
                case "yes":
                case "1":
                    return true;
                case "false":
                case "no":
                case "0":
                    return false;
                default:
                    return bDefault;
            }
        }
    }
}
