using UnityEngine;

namespace ObteVex
{
	/// <summary>
	/// Makes UI objects from prefabs under Resources, placed under a parent.
	/// </summary>
	public static class PrefabUtil
	{
		/// <summary>
		/// Instantiates the prefab at strPath under trParent (keeping the prefab's local placement)
		/// and returns it, named as the prefab.
		/// </summary>
		public static GameObject Instantiate(string strPath, Transform trParent)
		{
			GameObject prefab = Resources.Load(strPath) as GameObject;
			if (prefab == null)
			{
				Debug.LogError("PrefabUtil.Instantiate: no prefab at " + strPath);
				return null;
			}

			GameObject goNew = Object.Instantiate(prefab) as GameObject;
			goNew.name = prefab.name;
			goNew.transform.SetParent(trParent, false);
			return goNew;
		}
	}
}
