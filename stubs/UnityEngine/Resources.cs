// Stand-in for UnityEngine.Resources: Load(path) gives a TextAsset for a file under
// EngineHost.ResourcesPath with that path and a text/data extension; a prefab (GameObject) that is not
// shipped gives a blank placeholder object; other asset types give a blank instance. Results are cached
// per path and type, as assets are.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] s_TextExtensions = { ".bytes", ".txt", ".json", ".xml", ".csv" };
		static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();

		internal static void Reset() => s_Cache.Clear();

		static string FindFile(string path)
		{
			var root = EngineHost.ResourcesPath;
			foreach (var ext in s_TextExtensions)
			{
				var f = Path.Combine(root, path + ext);
				if (File.Exists(f)) return f;
			}
			return null;
		}

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			path = path.Replace('\\', '/').Trim('/');
			var type = systemTypeInstance ?? typeof(Object);
			if (s_Cache.TryGetValue((path, type), out var cached) && Object.IsAlive(cached)) return cached;
			var result = LoadUncached(path, type);
			if (Object.IsAlive(result)) s_Cache[(path, type)] = result;
			return result;
		}

		static Object LoadUncached(string path, Type type)
		{
			string name = Path.GetFileName(path);
			var file = FindFile(path);
			if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
				return new TextAsset(name, File.ReadAllBytes(file));
			if (type == typeof(TextAsset)) return null;
			// Unity's Resources.Load gives null for a path it does not hold. Here a GameObject
			// request with no matching file gives a new placeholder object, and Object and
			// Component requests fall through to that same placeholder.
			if (type == typeof(GameObject)) return Runtime.NewPlaceholderAsset(name);
			if (type == typeof(Object)) return Load(path, typeof(GameObject));
			if (typeof(Component).IsAssignableFrom(type))
				return ((GameObject)Load(path, typeof(GameObject))).GetComponent(type);
			if (type.IsAbstract) return null;
			// Any other concrete type also gives a new blank instance named after the path, where
			// Unity gives null.
			try
			{
				var o = (Object)Activator.CreateInstance(type, true);
				o.name = name;
				return o;
			}
			catch (MissingMethodException) { return null; }
		}

		public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
		public static T[] LoadAll<T>(string path) where T : Object => Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o);
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			var dir = Path.Combine(EngineHost.ResourcesPath, path ?? "");
			var list = new List<Object>();
			if (Directory.Exists(dir) && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				foreach (var f in Directory.GetFiles(dir))
					if (Array.IndexOf(s_TextExtensions, Path.GetExtension(f)) >= 0)
						list.Add(Load(Path.Combine(path ?? "", Path.GetFileNameWithoutExtension(f)), typeof(TextAsset)));
			return list.ToArray();
		}

		public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
		public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			// The load runs at once, so the request is already done when returned. Unity loads in
			// the background and can finish on a later frame.
			var r = new ResourceRequest { m_Asset = Load(path, type) };
			r.Complete();
			return r;
		}

		/// <summary>
		/// This does nothing in this stub. Unity frees the asset's memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets()
		{
			var op = new AsyncOperation();
			op.Complete();
			return op;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;
		public Object asset => m_Asset;
	}
}
