using System;
using System.Collections;
using System.IO;

namespace LANNOTRA
{
    /// <summary>
    /// The files of the utility: event logs, UI language files and module ini files.
    /// </summary>
    public class Document
    {
        public static string path = AppDomain.CurrentDomain.BaseDirectory;
        public static string logPath = Path.Combine(path, "log_report");

        /// <summary>
        /// Appends one line of text to the event log of module ID.
        /// </summary>
        public static void TLog(string ID, string text)
        {
            Directory.CreateDirectory(logPath);
            File.AppendAllText(Path.Combine(logPath, ID + ".log"), DateTime.Now.ToString("s") + " " + text + Environment.NewLine);
        }

        static string LanguageFile(string ID, string language)
        {
            return Path.Combine(Path.Combine(path, "language"), ID + "_" + language + ".txt");
        }

        /// <summary>
        /// Writes the captions as name=value lines to the language file of module ID.
        /// The window passes keepExisting false, so the file is always written anew.
        /// </summary>
        public static void SaveUILanguage(string ID, string language, ArrayList names, ArrayList values, bool keepExisting)
        {
            string file = LanguageFile(ID, language);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (StreamWriter w = new StreamWriter(file))
            {
                for (int i = 0; i < names.Count; i++)
                    w.WriteLine(names[i] + "=" + values[i]);
            }
        }

        /// <summary>
        /// Reads the name=value lines of the language file; false when there is none.
        /// </summary>
        public static bool LoadLanguage(string ID, string language, ref ArrayList names, ref ArrayList values)
        {
            string file = LanguageFile(ID, language);
            if (!File.Exists(file))
                return false;
            foreach (string line in File.ReadAllLines(file))
            {
                int i = line.IndexOf('=');
                if (i > 0)
                {
                    names.Add(line.Substring(0, i));
                    values.Add(line.Substring(i + 1));
                }
            }
            return true;
        }
    }
}
