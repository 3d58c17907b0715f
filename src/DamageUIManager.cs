using UnityEngine;
using System.Collections.Generic;
using ObteVex;

/// <summary>
/// Pools the floating numbers shown over characters (damage to NPCs and players, criticals,
/// heals, dropped gold, miss/dodge/resist marks). A number that finished its animation hides itself
/// and is handed out again; RemoveDamageGroupPool hides them all (at the end of a stage).
/// </summary>
public class DamageUIManager : BaseManager
{
	public enum eDAMAGE_UI_KIND
	{
		NPC,
		PC,
		CRITICAL,
		HEAL,
		DROP_GOLD,
		STATE,
	}

	private static DamageUIManager m_Instance;
	public static DamageUIManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(DamageUIManager).Name).AddComponent<DamageUIManager>();
				}
				else
				{
					m_Instance = new DamageUIManager();
				}
				m_Instance.Initialize();
			}
			return m_Instance;
		}
	}

	Dictionary<eDAMAGE_UI_KIND, List<UI_DamageGroup>> m_DamageGroupPool;

	public override void Initialize()
	{
		m_DamageGroupPool = new Dictionary<eDAMAGE_UI_KIND, List<UI_DamageGroup>>();
	}

	public UI_DamageGroup NewNPCDamgeUI() { return NewDamageUI(eDAMAGE_UI_KIND.NPC); }
	public UI_DamageGroup NewPCDamgeUI() { return NewDamageUI(eDAMAGE_UI_KIND.PC); }
	public UI_DamageGroup NewCriCDamgeUI() { return NewDamageUI(eDAMAGE_UI_KIND.CRITICAL); }
	public UI_DamageGroup NewHealDamgeUI() { return NewDamageUI(eDAMAGE_UI_KIND.HEAL); }
	public UI_DamageGroup NewDropGoldUI() { return NewDamageUI(eDAMAGE_UI_KIND.DROP_GOLD); }
	public UI_DamageGroup NewStateDamgeUI() { return NewDamageUI(eDAMAGE_UI_KIND.STATE); }

	/// <summary>
	/// A hidden number of that kind from the pool, else a new one (prefab UI_DamageGroup_KIND).
	/// </summary>
	UI_DamageGroup NewDamageUI(eDAMAGE_UI_KIND p_eKind)
	{
		List<UI_DamageGroup> pool;
		if (m_DamageGroupPool.TryGetValue(p_eKind, out pool) == false)
		{
			pool = new List<UI_DamageGroup>();
			m_DamageGroupPool.Add(p_eKind, pool);
		}

		for (int i = pool.Count - 1; i >= 0; --i)
		{
			if (pool[i] == null)
			{
				pool.RemoveAt(i);
			}
			else if (pool[i].gameObject.activeSelf == false)
			{
				pool[i].gameObject.SetActive(true);
				return pool[i];
			}
		}

		GameObject goDamage = KSUIManager.CreateUI("UI/Prefabs/UI_DamageGroup_" + p_eKind.ToString());
		UI_DamageGroup damageGroup = goDamage.GetComponent<UI_DamageGroup>();
		if (damageGroup == null)
		{
			damageGroup = goDamage.AddComponent<UI_DamageGroup>();
		}
		pool.Add(damageGroup);
		return damageGroup;
	}

	/// <summary>
	/// Hides every number shown, so they are all back in the pool.
	/// </summary>
	public void RemoveDamageGroupPool()
	{
		foreach (List<UI_DamageGroup> pool in m_DamageGroupPool.Values)
		{
			for (int i = pool.Count - 1; i >= 0; --i)
			{
				if (pool[i] == null)
				{
					pool.RemoveAt(i);
				}
				else
				{
					pool[i].gameObject.SetActive(false);
				}
			}
		}
	}

	public override void Destroy()
	{
		RemoveDamageGroupPool();
	}
}
