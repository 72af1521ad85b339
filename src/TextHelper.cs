using System;
using System.Collections.Generic;
using System.IO;

namespace calrivex.TextHelper
{
    /// <summary>
    /// Texts of a settings (INI) file, kept by section and key
    /// </summary>
    public class TextHelper
    {
        private static Dictionary<string, string> texts = new Dictionary<string, string>();

        /// <summary>
        /// Reads the key=value lines of the listed sections; a missing file loads nothing
        /// </summary>
        public static void ReadIniFile(string file, string[] sections)
        {
            Dictionary<string, string> read = new Dictionary<string, string>();
            if (File.Exists(file))
            {
                string section = null;
                foreach (string line in File.ReadAllLines(file))
                {
                    string text = line.Trim();
                    int pos = text.IndexOf('=');
                    if (text.StartsWith("[") && text.EndsWith("]"))
                    {
                        section = text.Substring(1, text.Length - 2).Trim();
                    }
                    else if (pos > 0 && Array.IndexOf(sections, section) >= 0)
                    {
                        read[section + "\n" + text.Substring(0, pos).Trim()] = text.Substring(pos + 1).Trim();
                    }
                }
            }
            texts = read;
        }

        /// <summary>
        /// Get the text of a section's key, or an empty string when it is absent
        /// </summary>
        public static string GetText(string section, string key)
        {
            string text;
            return texts.TryGetValue(section + "\n" + key, out text) ? text : "";
        }
    }
}
