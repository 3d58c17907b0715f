using System.Collections.Generic;
using UnityEngine;
using ObteVex;

/// <summary>
/// Gives the UI atlases by name, loading each once from "UI/Atlas/".
/// </summary>
public sealed class ResourceManager : BaseManager
{
	private const string ATLAS_PATH = "UI/Atlas/";

	private static ResourceManager m_Instance;

	private Dictionary<string, UIAtlas> m_dicAtlas = new Dictionary<string, UIAtlas>();

	public static ResourceManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(ResourceManager).Name).AddComponent<ResourceManager>();
				}
				else
				{
					m_Instance = new ResourceManager();
				}
			}

			return m_Instance;
		}
	}

	/// <summary>
	/// The atlas of that name, or null when none is found.
	/// </summary>
	public UIAtlas GetAtlas(string strName)
	{
		UIAtlas atlas;
		if (m_dicAtlas.TryGetValue(strName, out atlas) && atlas != null)
		{
			return atlas;
		}

		GameObject goAtlas = KSResource.AssetBundleInstantiate<GameObject>(ATLAS_PATH + strName, true);
		atlas = goAtlas != null ? goAtlas.GetComponent<UIAtlas>() : null;
		m_dicAtlas[strName] = atlas;

		return atlas;
	}
}
