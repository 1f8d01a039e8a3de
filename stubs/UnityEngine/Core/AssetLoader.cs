// Stand-in for the Unity engine: reads the JSON/text assets of DESIGN.md "Assets" for Resources.Load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	internal static class AssetLoader
	{
		sealed class Entry
		{
			public string prefabFile;
			public string assetFile;
			public string textFile;
		}

		static readonly string[] TextExtensions = { ".json", ".txt", ".csv", ".xml", ".bytes", ".html", ".htm", ".yaml", ".fnt" };
		static Dictionary<string, Entry> index;
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static void Clear()
		{
			index = null;
			cache.Clear();
		}

		public static void Forget(Object asset)
		{
			foreach (string key in cache.Where(kv => ReferenceEquals(kv.Value, asset)).Select(kv => kv.Key).ToList())
			{
				cache.Remove(key);
			}
		}

		static string Normalize(string path)
		{
			return (path ?? "").Replace('\\', '/').Trim('/').ToLowerInvariant();
		}

		static Dictionary<string, Entry> Index
		{
			get
			{
				if (index != null)
				{
					return index;
				}
				index = new Dictionary<string, Entry>();
				string root = EngineHost.ResourcesRoot;
				if (root == null || !Directory.Exists(root))
				{
					return index;
				}
				foreach (string file in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
				{
					string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
					string lower = rel.ToLowerInvariant();
					string key;
					Entry e;
					if (lower.EndsWith(".prefab.json"))
					{
						key = lower.Substring(0, lower.Length - ".prefab.json".Length);
						e = Get(key);
						e.prefabFile = file;
					}
					else if (lower.EndsWith(".asset.json"))
					{
						key = lower.Substring(0, lower.Length - ".asset.json".Length);
						e = Get(key);
						e.assetFile = file;
					}
					else if (TextExtensions.Contains(Path.GetExtension(lower)))
					{
						key = lower.Substring(0, lower.Length - Path.GetExtension(lower).Length);
						e = Get(key);
						if (e.textFile == null)
						{
							e.textFile = file;
						}
					}
				}
				return index;
			}
		}

		static Entry Get(string key)
		{
			Entry e;
			if (!index.TryGetValue(key, out e))
			{
				e = new Entry();
				index[key] = e;
			}
			return e;
		}

		static string BaseName(string file)
		{
			string name = Path.GetFileName(file);
			foreach (string suffix in new[] { ".prefab.json", ".asset.json" })
			{
				if (name.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
				{
					return name.Substring(0, name.Length - suffix.Length);
				}
			}
			return Path.GetFileNameWithoutExtension(name);
		}

		public static Object Load(string path, Type type)
		{
			return Load(path, type, true);
		}

		static Object Load(string path, Type type, bool placeholder)
		{
			if (type == null)
			{
				type = typeof(Object);
			}
			string key = Normalize(path);
			Entry e;
			Index.TryGetValue(key, out e);
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = e != null && e.prefabFile != null ? LoadPrefab(e.prefabFile) : null;
				if (go == null || type == typeof(GameObject))
				{
					return go;
				}
				return go.GetComponent(type);
			}
			if (type == typeof(Object))
			{
				if (e == null)
				{
					return null;
				}
				if (e.prefabFile != null)
				{
					return LoadPrefab(e.prefabFile);
				}
				if (e.assetFile != null)
				{
					return LoadAsset(e.assetFile);
				}
				return e.textFile != null ? LoadText(e.textFile) : null;
			}
			if (typeof(TextAsset).IsAssignableFrom(type))
			{
				return e != null && e.textFile != null ? LoadText(e.textFile) : null;
			}
			if (e != null && e.assetFile != null)
			{
				Object asset = LoadAsset(e.assetFile);
				if (type.IsInstanceOfType(asset))
				{
					return asset;
				}
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type) || !placeholder)
			{
				return null;
			}
			// When nothing of the requested type is found, this gives a blank placeholder named
			// after the path's last part, though ScriptableObject types and calls made without
			// placeholders still get null; Unity's Resources.Load returns null for a missing
			// asset.
			return Placeholder(path, type);
		}

		public static List<Object> LoadAll(string folder, Type type)
		{
			string prefix = Normalize(folder);
			List<Object> found = new List<Object>();
			foreach (string key in Index.Keys.OrderBy(k => k, StringComparer.Ordinal).ToList())
			{
				if (prefix.Length > 0 && key != prefix && !key.StartsWith(prefix + "/"))
				{
					continue;
				}
				Entry e = index[key];
				List<Object> candidates = new List<Object>();
				if (e.prefabFile != null)
				{
					candidates.Add(LoadPrefab(e.prefabFile));
				}
				if (e.assetFile != null)
				{
					candidates.Add(LoadAsset(e.assetFile));
				}
				if (e.textFile != null && type.IsAssignableFrom(typeof(TextAsset)))
				{
					candidates.Add(LoadText(e.textFile));
				}
				foreach (Object o in candidates)
				{
					if (o == null)
					{
						continue;
					}
					if (type.IsInstanceOfType(o))
					{
						found.Add(o);
					}
					else if (o is GameObject && typeof(Component).IsAssignableFrom(type))
					{
						Component c = ((GameObject)o).GetComponent(type);
						if (c != null)
						{
							found.Add(c);
						}
					}
				}
			}
			return found;
		}

		static Object Cached(string kind, string file)
		{
			Object o;
			if (cache.TryGetValue(kind + ":" + file, out o) && o != null)
			{
				return o;
			}
			return null;
		}

		static TextAsset LoadText(string file)
		{
			TextAsset cached = Cached("text", file) as TextAsset;
			if (cached != null)
			{
				return cached;
			}
			TextAsset asset;
			if (file.EndsWith(".bytes", StringComparison.OrdinalIgnoreCase))
			{
				asset = new TextAsset(BaseName(file), File.ReadAllBytes(file), null);
			}
			else
			{
				asset = new TextAsset(BaseName(file), File.ReadAllBytes(file), File.ReadAllText(file));
			}
			cache["text:" + file] = asset;
			return asset;
		}

		static Object LoadAsset(string file)
		{
			Object cached = Cached("asset", file);
			if (cached != null)
			{
				return cached;
			}
			JObject json = JObject.Parse(File.ReadAllText(file));
			string typeName = (string)json["type"];
			Type type = TypeFinder.Find(typeName);
			if (type == null || !typeof(Object).IsAssignableFrom(type))
			{
				Debug.LogError("Asset " + file + ": unknown type " + typeName);
				return null;
			}
			Object asset;
			ScriptableObject so = null;
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				so = ScriptableObject.CreateUnawakened(type);
				asset = so;
			}
			else
			{
				asset = CreateObject(type);
			}
			asset.name = BaseName(file);
			cache["asset:" + file] = asset;
			JObject fields = json["fields"] as JObject;
			if (fields != null)
			{
				FieldReader reader = new FieldReader(null, file);
				reader.SetFields(asset, fields);
				reader.RunFixups();
			}
			if (so != null)
			{
				EngineHost.AwakeScriptableObject(so);
			}
			return asset;
		}

		static GameObject LoadPrefab(string file)
		{
			GameObject cached = Cached("prefab", file) as GameObject;
			if (cached != null)
			{
				return cached;
			}
			JObject json = JObject.Parse(File.ReadAllText(file));
			FieldReader reader = new FieldReader(null, file);
			GameObject root = ReadGameObject(json, null, reader, BaseName(file));
			reader.prefabRoot = root;
			reader.RunFixups();
			return root;
		}

		static GameObject ReadGameObject(JObject json, Transform parent, FieldReader reader, string defaultName)
		{
			GameObject go = new GameObject((string)json["name"] ?? defaultName, false);
			JToken active = json["active"];
			if (active != null && active.Type == JTokenType.Boolean)
			{
				go.activeSelfValue = (bool)active;
			}
			if (json["tag"] != null)
			{
				go.tag = (string)json["tag"];
			}
			if (json["layer"] != null)
			{
				go.layer = (int)json["layer"];
			}
			if (parent != null)
			{
				go.transform.parentValue = parent;
				parent.children.Add(go.transform);
			}
			else
			{
				// Cached before its fields are read, so assets that refer back to it get this same object.
				cache["prefab:" + reader.source] = go;
			}
			JArray components = json["components"] as JArray;
			if (components != null)
			{
				foreach (JObject c in components.OfType<JObject>())
				{
					string typeName = (string)c["type"];
					Type type = TypeFinder.Find(typeName);
					if (type == null || !typeof(Component).IsAssignableFrom(type))
					{
						Debug.LogError("Prefab " + reader.source + ": unknown component type " + typeName);
						continue;
					}
					Component comp = go.AddComponentQuiet(type);
					JToken enabled = c["enabled"];
					if (enabled != null && comp is Behaviour)
					{
						((Behaviour)comp).enabledValue = (bool)enabled;
					}
					JObject fields = c["fields"] as JObject;
					if (fields != null)
					{
						reader.SetFields(comp, fields);
					}
				}
			}
			JArray children = json["children"] as JArray;
			if (children != null)
			{
				foreach (JObject child in children.OfType<JObject>())
				{
					ReadGameObject(child, go.transform, reader, "GameObject");
				}
			}
			return go;
		}

		// A blank object standing for missing art (texture, sprite, material, clip, ...).
		static Object Placeholder(string path, Type type)
		{
			string key = "placeholder:" + type.FullName + ":" + Normalize(path);
			Object o;
			if (cache.TryGetValue(key, out o) && o != null)
			{
				return o;
			}
			Type concrete = type;
			if (concrete.IsAbstract)
			{
				concrete = concrete.Assembly.GetTypes().FirstOrDefault(t => !t.IsAbstract && type.IsAssignableFrom(t));
				if (concrete == null)
				{
					return null;
				}
			}
			o = CreateObject(concrete);
			string name = (path ?? "").Replace('\\', '/').TrimEnd('/');
			o.name = name.Substring(name.LastIndexOf('/') + 1);
			cache[key] = o;
			return o;
		}

		internal static Object CreateObject(Type type)
		{
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null)
			{
				try
				{
					return (Object)ctor.Invoke(null);
				}
				catch (TargetInvocationException)
				{
				}
			}
			Object o = (Object)RuntimeHelpers.GetUninitializedObject(type);
			o.RenewIdentity();
			return o;
		}
	}

	// Sets fields of components and assets from the JSON of a prefab or asset file.
	internal sealed class FieldReader
	{
		const BindingFlags InstanceFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		internal GameObject prefabRoot;
		internal readonly string source;
		readonly List<Action> fixups = new List<Action>();
		readonly bool inPrefab;

		public FieldReader(GameObject prefabRoot, string source)
		{
			this.prefabRoot = prefabRoot;
			this.source = source;
			inPrefab = source.EndsWith(".prefab.json", StringComparison.OrdinalIgnoreCase);
		}

		public void RunFixups()
		{
			foreach (Action a in fixups)
			{
				a();
			}
			fixups.Clear();
		}

		static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, InstanceFlags) ?? t.GetField("<" + name + ">k__BackingField", InstanceFlags);
				if (f != null)
				{
					return f;
				}
			}
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(InstanceFlags))
				{
					if (string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase))
					{
						return f;
					}
				}
			}
			return null;
		}

		static PropertyInfo FindProperty(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				PropertyInfo p = t.GetProperty(name, InstanceFlags);
				if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0)
				{
					return p;
				}
			}
			return null;
		}

		public void SetFields(object target, JObject fields)
		{
			Type type = target.GetType();
			foreach (JProperty prop in fields.Properties())
			{
				FieldInfo field = FindField(type, prop.Name);
				PropertyInfo property = field == null ? FindProperty(type, prop.Name) : null;
				if (field == null && property == null)
				{
					Debug.LogWarning(source + ": " + type.Name + " has no field '" + prop.Name + "'");
					continue;
				}
				Type fieldType = field != null ? field.FieldType : property.PropertyType;
				object captured = target;
				Action<object> set = v =>
				{
					if (field != null)
					{
						field.SetValue(captured, v);
					}
					else
					{
						property.SetValue(captured, v);
					}
				};
				try
				{
					bool ok;
					object value = Convert(prop.Value, fieldType, set, out ok);
					if (ok)
					{
						set(value);
					}
				}
				catch (Exception e)
				{
					Debug.LogError(source + ": cannot set " + type.Name + "." + prop.Name + ": " + e.Message);
				}
			}
		}

		object Convert(JToken token, Type type, Action<object> later, out bool ok)
		{
			ok = true;
			if (token == null || token.Type == JTokenType.Null)
			{
				ok = !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
				return null;
			}
			Type nullable = Nullable.GetUnderlyingType(type);
			if (nullable != null)
			{
				type = nullable;
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				return ConvertReference(token, type, later, out ok);
			}
			if (type.IsEnum)
			{
				if (token.Type == JTokenType.Integer)
				{
					return Enum.ToObject(type, (long)token);
				}
				return Enum.Parse(type, ((string)token).Replace('|', ','), true);
			}
			if (type == typeof(string))
			{
				return token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
			}
			if (type.IsPrimitive || type == typeof(decimal))
			{
				return token.ToObject(type);
			}
			if (type.IsArray && token is JArray)
			{
				JArray items = (JArray)token;
				Type element = type.GetElementType();
				Array array = Array.CreateInstance(element, items.Count);
				for (int i = 0; i < items.Count; i++)
				{
					int at = i;
					bool itemOk;
					object v = Convert(items[i], element, x => array.SetValue(x, at), out itemOk);
					if (itemOk)
					{
						array.SetValue(v, i);
					}
				}
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && token is JArray)
			{
				JArray items = (JArray)token;
				Type element = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				object blank = element.IsValueType ? Activator.CreateInstance(element) : null;
				for (int i = 0; i < items.Count; i++)
				{
					list.Add(blank);
					int at = i;
					bool itemOk;
					object v = Convert(items[i], element, x => list[at] = x, out itemOk);
					if (itemOk)
					{
						list[i] = v;
					}
				}
				return list;
			}
			if (token is JObject && IsPlainDataType(type))
			{
				object instance = type.IsValueType ? Activator.CreateInstance(type) : FieldCopy.NewInstance(type);
				SetFields(instance, (JObject)token);
				return instance;
			}
			if (token is JArray && type.IsValueType && !type.IsPrimitive)
			{
				// A vector-like struct written as [x, y, z].
				object box = Activator.CreateInstance(type);
				FieldInfo[] fs = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
				JArray items = (JArray)token;
				for (int i = 0; i < fs.Length && i < items.Count; i++)
				{
					fs[i].SetValue(box, items[i].ToObject(fs[i].FieldType));
				}
				return box;
			}
			return token.ToObject(type);
		}

		static bool IsPlainDataType(Type type)
		{
			if (type.IsInterface || type.IsAbstract || type.IsPrimitive || type == typeof(object))
			{
				return false;
			}
			if (typeof(IEnumerable).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type))
			{
				return false;
			}
			string ns = type.Namespace ?? "";
			return !ns.StartsWith("System") && !ns.StartsWith("Newtonsoft");
		}

		object ConvertReference(JToken token, Type type, Action<object> later, out bool ok)
		{
			ok = true;
			if (token.Type != JTokenType.String)
			{
				Debug.LogWarning(source + ": a reference to " + type.Name + " must be a path string");
				ok = false;
				return null;
			}
			string path = (string)token;
			if (path.StartsWith("res:"))
			{
				return AssetLoader.Load(path.Substring(4), type);
			}
			// A field that holds any Object (an event delegate's argument) takes an object of the
			// prefab too.
			bool sceneType = type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type);
			if (sceneType && inPrefab)
			{
				ok = false;
				fixups.Add(() => later(ResolvePath(path, type)));
				return null;
			}
			return AssetLoader.Load(path, type);
		}

		object ResolvePath(string path, Type type)
		{
			Transform t = path.Length == 0 ? prefabRoot.transform : prefabRoot.transform.Find(path);
			if (t == null)
			{
				Debug.LogWarning(source + ": no object at path '" + path + "'");
				return null;
			}
			if (type == typeof(GameObject) || type == typeof(Object))
			{
				return t.gameObject;
			}
			Component c = t.gameObject.GetComponent(type);
			if (c == null)
			{
				Debug.LogWarning(source + ": no " + type.Name + " at path '" + path + "'");
			}
			return c;
		}
	}

	// Finds a type by full name, or by short name if unique, in all loaded assemblies.
	internal static class TypeFinder
	{
		static Dictionary<string, List<Type>> byName;
		static readonly Dictionary<string, Type> found = new Dictionary<string, Type>();

		public static Type Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			int comma = name.IndexOf(',');
			if (comma >= 0)
			{
				name = name.Substring(0, comma).Trim();
			}
			Type result;
			if (found.TryGetValue(name, out result))
			{
				return result;
			}
			if (byName == null)
			{
				byName = new Dictionary<string, List<Type>>();
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try
					{
						types = a.GetTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						types = e.Types.Where(t => t != null).ToArray();
					}
					foreach (Type t in types)
					{
						Add(t.FullName, t);
						if (t.FullName != null && t.FullName.Contains("+"))
						{
							Add(t.FullName.Replace('+', '.'), t);
						}
						Add(t.Name, t);
					}
				}
			}
			List<Type> list;
			if (byName.TryGetValue(name, out list))
			{
				List<Type> exact = list.Where(t => t.FullName == name || (t.FullName != null && t.FullName.Replace('+', '.') == name)).ToList();
				List<Type> candidates = exact.Count > 0 ? exact : list;
				if (candidates.Count > 1)
				{
					// Prefer the game's assembly (it holds the game and the stand-ins).
					List<Type> own = candidates.Where(t => t.Assembly.GetName().Name == "Assembly-CSharp").ToList();
					if (own.Count > 0)
					{
						candidates = own;
					}
				}
				if (candidates.Count == 1)
				{
					result = candidates[0];
				}
				else
				{
					Debug.LogError("Type name '" + name + "' is ambiguous; write its full name.");
				}
			}
			found[name] = result;
			return result;
		}

		static void Add(string key, Type t)
		{
			if (key == null)
			{
				return;
			}
			List<Type> list;
			if (!byName.TryGetValue(key, out list))
			{
				list = new List<Type>();
				byName[key] = list;
			}
			if (!list.Contains(t))
			{
				list.Add(t);
			}
		}
	}
}
