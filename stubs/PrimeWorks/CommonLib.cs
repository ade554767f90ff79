// Stand-ins for the host's small libraries: its settings file, and two Valmebex helper types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace PrimeWorks.CommonLib
{
    /// <summary>
    /// Reads PrimeWorks.ini ([Section], key=value) from the application's base directory.
    /// </summary>
    public class ConfigFile
    {
        private readonly Dictionary<string, string> m_Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public ConfigFile()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrimeWorks.ini");
            string section = "";
            foreach (string raw in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
            {
                string line = raw.Trim();
                int equals = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2);
                }
                else if (equals > 0)
                {
                    m_Values[section + "/" + line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                }
            }
        }

        public string GetString(string section, string key, string defaultValue)
        {
            string value;
            return m_Values.TryGetValue(section + "/" + key, out value) ? value : defaultValue;
        }

        public bool GetBoolean(string section, string key, bool defaultValue)
        {
            bool value;
            return bool.TryParse(GetString(section, key, ""), out value) ? value : defaultValue;
        }
    }
}

namespace Valmebex.Utilities
{
    public class LanguageConversion { }
}

namespace Valmebex.CommonStuff
{
    public class ValmebexNumericEntryField : TextBox { }
}
