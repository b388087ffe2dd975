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

        public FileOption(string strFilePath)
        {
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
