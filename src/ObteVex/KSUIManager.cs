using UnityEngine;

namespace ObteVex
{
	/// <summary>
	/// Creates UI objects from the prefabs under Resources ("UI/Prefabs/UI_Xxx").
	/// </summary>
	public static class KSUIManager
	{
		// The scene object that holds the UI (it carries the UI camera).
		private const string UI_ROOT_NAME = "UIRoot";

		/// <summary>
		/// Instantiates the prefab at strPath and returns the new object, named as the prefab (no
		/// "(Clone)"), under the scene's UI root when there is one. Returns null when no prefab is
		/// found at that path.
		/// </summary>
		public static GameObject CreateUI(string strPath)
		{
			GameObject prefab = Resources.Load(strPath) as GameObject;
			if (prefab == null)
			{
				Debug.LogError("KSUIManager.CreateUI: no prefab at " + strPath);
				return null;
			}

			GameObject goUI = Object.Instantiate(prefab) as GameObject;
			goUI.name = prefab.name;

			GameObject goRoot = GameObject.Find(UI_ROOT_NAME);
			if (goRoot != null)
			{
				goUI.transform.SetParent(goRoot.transform, false);
			}

			return goUI;
		}
	}
}
