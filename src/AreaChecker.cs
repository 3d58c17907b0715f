using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A circular area of a stage (an event trigger's area): which characters stand in it. The height
/// is ignored, so a character on a slope inside the circle counts.
/// </summary>
public class AreaChecker
{
	Vector3 m_v3Center;
	float m_fRadius;

	public AreaChecker(Vector3 p_v3Center, float p_fRadius)
	{
		m_v3Center = p_v3Center;
		m_fRadius = p_fRadius;
	}

	public Vector3 Center { get { return m_v3Center; } }
	public float Radius { get { return m_fRadius; } }

	public bool IsInArea(Vector3 p_v3Position)
	{
		float fX = p_v3Position.x - m_v3Center.x;
		float fZ = p_v3Position.z - m_v3Center.z;
		return (fX * fX + fZ * fZ) <= (m_fRadius * m_fRadius);
	}

	/// <summary>
	/// The active players, summons and spawned NPCs standing in the area.
	/// </summary>
	public List<GameObject> Targets
	{
		get
		{
			List<GameObject> targets = new List<GameObject>();

			List<PlayerInfo> players = PlayerManager.instance.m_PlayerInfo;
			for (int i = 0; players != null && i < players.Count; ++i)
			{
				AddIfInArea(targets, players[i].playerCharBase);
			}

			List<CharacterBase> summons = NpcManager.instance.m_PlayerSummonObjs;
			for (int i = 0; i < summons.Count; ++i)
			{
				AddIfInArea(targets, summons[i]);
			}

			List<CharacterBase> npcs = NpcManager.instance.GetNpcTargetsBySpwaned();
			for (int i = 0; i < npcs.Count; ++i)
			{
				AddIfInArea(targets, npcs[i]);
			}
			return targets;
		}
	}

	void AddIfInArea(List<GameObject> p_Targets, CharacterBase p_Char)
	{
		if (p_Char == null || p_Char.gameObject.activeSelf == false)
		{
			return;
		}
		if (IsInArea(p_Char.m_MyObj.position) && p_Targets.Contains(p_Char.gameObject) == false)
		{
			p_Targets.Add(p_Char.gameObject);
		}
	}
}
