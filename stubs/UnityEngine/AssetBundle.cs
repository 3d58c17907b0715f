// Stand-in for UnityEngine.AssetBundle, AssetBundleCreateRequest, AssetBundleRequest,
// AssetBundleManifest and Caching: no bundle format is read. LoadFromFile gives null when the file is
// missing, else an empty bundle whose assets load as blank placeholders (the art is not shipped).
using System;
using System.IO;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? new AssetBundle { name = Path.GetFileName(path) } : null;
		/// <summary>
		/// The crc is ignored here, so a file always loads; Unity checks it and fails on a
		/// mismatch.
		/// </summary>
		public static AssetBundle LoadFromFile(string path, uint crc) => LoadFromFile(path);
		public static AssetBundle LoadFromMemory(byte[] binary) => binary == null || binary.Length == 0 ? null : new AssetBundle { name = "memory" };
		/// <summary>
		/// The request is already finished when it is returned; Unity finishes it on a later frame.
		/// </summary>
		public static AssetBundleCreateRequest LoadFromFileAsync(string path) => Done(LoadFromFile(path));
		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) => Done(LoadFromMemory(binary));
		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary, uint crc) => Done(LoadFromMemory(binary));
		/// <summary>
		/// Does nothing in this stub; Unity unloads every loaded bundle.
		/// </summary>
		public static void UnloadAllAssetBundles(bool unloadAllObjects) { }

		static AssetBundleCreateRequest Done(AssetBundle b)
		{
			var r = new AssetBundleCreateRequest { assetBundle = b };
			r.Complete();
			return r;
		}

		public Object mainAsset => null;
		public bool isStreamedSceneAssetBundle => false;
		/// <summary>
		/// Always false, yet LoadAsset below returns a placeholder for any name; Unity returns null
		/// for an asset not in the bundle.
		/// </summary>
		public bool Contains(string name) => false;
		public string[] GetAllAssetNames() => new string[0];
		public string[] GetAllScenePaths() => new string[0];

		public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
		public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
		public Object LoadAsset(string name, Type type)
		{
			if (type == typeof(Object) || type == typeof(GameObject)) return Runtime.NewPlaceholderAsset(Path.GetFileNameWithoutExtension(name));
			if (typeof(Component).IsAssignableFrom(type)) return Runtime.NewPlaceholderAsset(Path.GetFileNameWithoutExtension(name)).GetComponent(type);
			if (type.IsAbstract) return null;
			var o = (Object)Activator.CreateInstance(type, true);
			o.name = Path.GetFileNameWithoutExtension(name);
			return o;
		}
		public AssetBundleRequest LoadAssetAsync(string name) => LoadAssetAsync(name, typeof(Object));
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => LoadAssetAsync(name, typeof(T));
		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			var r = new AssetBundleRequest { m_Asset = LoadAsset(name, type) };
			r.Complete();
			return r;
		}
		public Object[] LoadAllAssets() => new Object[0];
		public T[] LoadAllAssets<T>() where T : Object => new T[0];
		public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal Object m_Asset;
		public Object asset => m_Asset;
		public Object[] allAssets => m_Asset == null ? new Object[0] : new[] { m_Asset };
	}

	public class AssetBundleManifest : Object
	{
		public string[] GetAllAssetBundles() => new string[0];
		public string[] GetAllAssetBundlesWithVariant() => new string[0];
		public string[] GetAllDependencies(string assetBundleName) => new string[0];
		public string[] GetDirectDependencies(string assetBundleName) => new string[0];
		public Hash128 GetAssetBundleHash(string assetBundleName) => new Hash128();
	}

	public struct Hash128
	{
		public bool isValid => false;
		public override string ToString() => "00000000000000000000000000000000";
		/// <summary>
		/// The string is ignored, so every parsed hash is the default one and isValid stays false;
		/// Unity parses the hex digits.
		/// </summary>
		public static Hash128 Parse(string hashString) => new Hash128();
	}

	public static class Caching
	{
		public static bool ready => true;
		public static bool enabled { get; set; } = true;
		public static bool compressionEnabled { get; set; } = true;
		public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
		public static long spaceFree => long.MaxValue;
		public static long spaceOccupied => 0;
		public static bool CleanCache() => true;
		public static bool ClearCache() => true;
		public static bool IsVersionCached(string url, int version) => false;
	}
}
