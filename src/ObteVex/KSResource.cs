using UnityEngine;

namespace ObteVex
{
	/// <summary>
	/// Loads assets by path. MainManager installs an extern loader (the asset bundle manager) that
	/// is asked first; without one, or when it finds nothing, the asset comes from Resources.
	/// </summary>
	public static class KSResource
	{
		public delegate Object ExternResourceLoader(string strPath);

		public static ExternResourceLoader g_ExternResourceLoader = null;

		/// <summary>
		/// Returns the asset at strPath as T. With bOnlyLoad the loaded asset itself is returned
		/// (textures, animation clips); otherwise a new instance of it is made (prefabs). The extern
		/// loader is asked first; what it gives that is not a T is asked of Resources as a T. Returns
		/// null when nothing of type T is found.
		/// </summary>
		public static T AssetBundleInstantiate<T>(string strPath, bool bOnlyLoad) where T : Object
		{
			Object asset = null;
			if (g_ExternResourceLoader != null)
			{
				asset = g_ExternResourceLoader(strPath);
			}

			if (!(asset is T))
			{
				asset = Resources.Load(strPath, typeof(T));
			}

			T loaded = asset as T;
			if (loaded == null)
			{
				Debug.LogError("KSResource: no " + typeof(T).Name + " at " + strPath);
				return null;
			}

			if (bOnlyLoad)
			{
				return loaded;
			}

			T instance = Object.Instantiate(loaded) as T;
			instance.name = loaded.name;
			return instance;
		}
	}
}
