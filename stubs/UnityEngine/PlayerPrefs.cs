// Stand-in for Unity's PlayerPrefs: ints, floats and strings with Unity's defaults for missing
// keys, kept in a readable file, PlayerPrefs.txt under Application.persistentDataPath, one
// `key=type:value` line each. Save() writes it; the player also saves when it ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static SortedDictionary<string, object> values;

		/// <summary>
		/// Prefs live in a plain text file here, read once on first use; Unity keeps them in the
		/// registry on Windows and in a plist on macOS.
		/// </summary>
		public static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static SortedDictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new SortedDictionary<string, object>(StringComparer.Ordinal);
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
							Parse(line);
				}
				return values;
			}
		}

		static void Parse(string line)
		{
			int eq = line.LastIndexOf('=');
			if (eq < 0 || line.Length < eq + 3 || line[eq + 2] != ':')
				return;
			string key = Unescape(line.Substring(0, eq));
			string raw = line.Substring(eq + 3);
			switch (line[eq + 1])
			{
				case 'i': values[key] = int.Parse(raw, CultureInfo.InvariantCulture); break;
				case 'f': values[key] = float.Parse(raw, CultureInfo.InvariantCulture); break;
				default: values[key] = Unescape(raw); break;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("=", "\\e");
		}

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					b.Append(c == 'n' ? '\n' : c == 'e' ? '=' : c);
				}
				else
					b.Append(s[i]);
			}
			return b.ToString();
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key) { Values.Remove(key); }

		public static void DeleteAll() { Values.Clear(); }

		public static void SetInt(string key, int value) { Values[key] = value; }

		public static void SetFloat(string key, float value) { Values[key] = value; }

		public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, string.Empty); }

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void Save()
		{
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string text = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture)
					: pair.Value is int ? ((int)pair.Value).ToString(CultureInfo.InvariantCulture) : Escape((string)pair.Value);
				b.Append(Escape(pair.Key)).Append('=').Append(type).Append(':').Append(text).Append('\n');
			}
			File.WriteAllText(FilePath, b.ToString());
		}
	}
}
