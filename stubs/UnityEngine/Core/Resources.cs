// Stand-in for the Unity engine: Resources and TextAsset, read from EngineHost.ResourcesRoot.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] data;
		internal string textValue;

		public TextAsset() : this("")
		{
		}

		public TextAsset(string text)
		{
			textValue = text ?? "";
		}

		internal TextAsset(string name, byte[] bytes, string text)
		{
			this.name = name;
			data = bytes;
			textValue = text;
		}

		public string text
		{
			get
			{
				if (textValue == null)
				{
					textValue = Encoding.UTF8.GetString(data);
				}
				return textValue;
			}
		}

		public override string ToString()
		{
			return text;
		}
	}

	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			return AssetLoader.Load(path, systemTypeInstance);
		}

		public static T Load<T>(string path) where T : Object
		{
			return AssetLoader.Load(path, typeof(T)) as T;
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> found = AssetLoader.LoadAll(path, systemTypeInstance);
			Array result = Array.CreateInstance(systemTypeInstance, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				result.SetValue(found[i], i);
			}
			return (Object[])result;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return (T[])LoadAll(path, typeof(T));
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			return (T[])FindObjectsOfTypeAll(typeof(T));
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> found = EngineHost.FindObjects(type, true);
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				result.SetValue(found[i], i);
			}
			return (Object[])result;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			AssetLoader.Forget(assetToUnload);
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Unlike Unity, where the unload runs over later frames, the operation handed back
			// here is already marked done.
			AsyncOperation op = new AsyncOperation();
			op.SetDone();
			return op;
		}
	}
}
