// Stand-in for the Unity engine: PlayerPrefs, kept in PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					string file = FilePath;
					if (File.Exists(file))
					{
						JObject data = JObject.Parse(File.ReadAllText(file));
						foreach (JProperty p in data.Properties())
						{
							switch (p.Value.Type)
							{
								case JTokenType.Integer:
									values[p.Name] = p.Value.ToObject<int>();
									break;
								case JTokenType.Float:
									values[p.Name] = p.Value.ToObject<float>();
									break;
								default:
									values[p.Name] = p.Value.ToObject<string>();
									break;
							}
						}
					}
				}
				return values;
			}
		}

		// Forgets the in-memory values; the next use reads the file again.
		internal static void Unload()
		{
			values = null;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? "";
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}

		public static void Save()
		{
			JObject data = new JObject();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				data[kv.Key] = JToken.FromObject(kv.Value);
			}
			string file = FilePath;
			string temp = file + ".tmp";
			File.WriteAllText(temp, data.ToString(Formatting.Indented));
			File.Move(temp, file, true);
		}
	}
}
