// Engine stand-in: UnityEngine.PlayerPrefs, kept in the file PlayerPrefs.txt in the data folder (one "kind key=value" a line).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.DataFolder(), "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                values = new Dictionary<string, object>();
                loadedFrom = FilePath;
                if (!File.Exists(loadedFrom)) return values;
                foreach (string line in File.ReadAllLines(loadedFrom))
                {
                    int space = line.IndexOf(' '), eq = line.IndexOf('=');
                    if (space < 0 || eq < space) continue;
                    string kind = line.Substring(0, space), key = Unescape(line.Substring(space + 1, eq - space - 1)), raw = Unescape(line.Substring(eq + 1));
                    if (kind == "i") values[key] = int.Parse(raw, CultureInfo.InvariantCulture);
                    else if (kind == "f") values[key] = float.Parse(raw, CultureInfo.InvariantCulture);
                    else values[key] = raw;
                }
                return values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e"); }

        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c);
            }
            return sb.ToString();
        }

        static void Set(string key, object value) { Values[key] = value; Save(); }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }

        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p =>
                (p.Value is int ? "i" : p.Value is float ? "f" : "s") + " " + Escape(p.Key) + "=" +
                Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }
    }
}
