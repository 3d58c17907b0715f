using UnityEngine;
using System.Collections.Generic;
using ObteVex;

/// <summary>
/// Keeps the effect objects of the stage by prefab name, so an effect that played once is shown
/// again instead of being loaded again. Destroy removes them all (before the next stage loads).
/// </summary>
public class EffectResourcesManager : BaseManager
{
	private static EffectResourcesManager m_Instance;
	public static EffectResourcesManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(EffectResourcesManager).Name).AddComponent<EffectResourcesManager>();
				}
				else
				{
					m_Instance = new EffectResourcesManager();
				}
				m_Instance.Initialize();
			}
			return m_Instance;
		}
	}

	// 이펙트 이름별 생성된 오브젝트
	public Dictionary<string, List<GameObject>> m_EffectResObj = new Dictionary<string, List<GameObject>>();

	public override void Initialize()
	{
		if (m_EffectResObj == null)
		{
			m_EffectResObj = new Dictionary<string, List<GameObject>>();
		}
	}

	/// <summary>
	/// A hidden effect of that prefab (Effect/ folder), made the first time; null when there is no
	/// such prefab.
	/// </summary>
	public GameObject GetEffectObject(string p_strEffectName)
	{
		if (string.IsNullOrEmpty(p_strEffectName))
		{
			return null;
		}

		List<GameObject> objects;
		if (m_EffectResObj.TryGetValue(p_strEffectName, out objects) == false)
		{
			objects = new List<GameObject>();
			m_EffectResObj.Add(p_strEffectName, objects);
		}

		for (int i = objects.Count - 1; i >= 0; --i)
		{
			if (objects[i] == null)
			{
				objects.RemoveAt(i);
			}
			else if (objects[i].activeSelf == false)
			{
				return objects[i];
			}
		}

		GameObject effect = KSResource.AssetBundleInstantiate<GameObject>("Effect/" + p_strEffectName, false);
		if (effect == null)
		{
			return null;
		}
		effect.name = p_strEffectName;
		effect.SetActive(false);
		objects.Add(effect);
		return effect;
	}

	/// <summary>
	/// Hides the effect so it can be shown again.
	/// </summary>
	public void ReleaseEffectObject(GameObject p_Effect)
	{
		if (p_Effect != null)
		{
			p_Effect.transform.parent = null;
			p_Effect.SetActive(false);
		}
	}

	public override void Destroy()
	{
		if (m_EffectResObj != null)
		{
			foreach (List<GameObject> objects in m_EffectResObj.Values)
			{
				for (int i = 0; i < objects.Count; ++i)
				{
					if (objects[i] != null)
					{
						Object.Destroy(objects[i]);
					}
				}
			}
			m_EffectResObj.Clear();
		}
	}
}
