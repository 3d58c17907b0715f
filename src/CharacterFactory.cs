using UnityEngine;
using System.Collections.Generic;
using ObteVex;

/// <summary>
/// Builds a player's hero: the class body (Character/&lt;class&gt;), its character components
/// (CharacterBase, AutoAI, animation, navigation) and the models of the equipped items, each
/// attached to the bone of its slot. The same hero serves the battle field, the lobby and the
/// menus (eMAP_CREATE_TYPE).
/// </summary>
public static class CharacterFactory
{
	// 캐릭터 기본 몸체 프리팹 경로
	public const string CHARACTER_PREFAB_PATH = "Character/";

	// 모든 캐릭터의 장비 모델 (애니메이션 이벤트로 숨김/보이기)
	static List<GameObject> s_EquipParts = new List<GameObject>();

	/// <summary>
	/// The hero of the player's class with its equipped items, inactive until the caller places it.
	/// </summary>
	public static GameObject CreateCharacter(PlayerInfo p_PlayerInfo, SceneManager.eMAP_CREATE_TYPE p_eType)
	{
		string strClass = p_PlayerInfo.jobType.ToString().Substring(1);
		GameObject goChar = KSResource.AssetBundleInstantiate<GameObject>(CHARACTER_PREFAB_PATH + strClass, false);
		if (goChar == null)
		{
			goChar = new GameObject();
		}
		goChar.SetActive(false);
		goChar.name = strClass;

		CharacterBase charBase = goChar.GetComponent<CharacterBase>();
		if (charBase == null)
		{
			charBase = goChar.AddComponent<CharacterBase>();
		}
		charBase.InitCharacter();
		charBase.m_CharacterType = p_PlayerInfo.jobType;
		charBase.SetCharEffectBone(goChar.transform);

		AddIfMissing<KSAnimation>(goChar);
		AddIfMissing<AnimationInterface>(goChar).effectSkillManager = charBase.m_EffectSkillManager;
		if (p_eType == SceneManager.eMAP_CREATE_TYPE.IN_GAME || p_eType == SceneManager.eMAP_CREATE_TYPE.VILLAGE)
		{
			AddIfMissing<NavMeshAgent>(goChar);
			AddIfMissing<Navigation>(goChar);
			AutoAI ai = AddIfMissing<AutoAI>(goChar);
			charBase.m_CharAi = ai;
			NpcManager.AttachBattleUI(charBase);
		}

		p_PlayerInfo.equipedItems = new Dictionary<ItemData.eITEM_SUB_KIND, GameObject>();
		if (p_PlayerInfo.curEquipItems != null && p_PlayerInfo.curEquipItems.m_dicItems != null)
		{
			foreach (KeyValuePair<ItemData.eITEM_SUB_KIND, ItemData> pair in p_PlayerInfo.curEquipItems.m_dicItems)
			{
				if (pair.Value != null)
				{
					EquipParts(p_PlayerInfo, goChar, pair.Value, pair.Key, p_eType);
				}
			}
		}

		ShaderUISetting(goChar, p_eType == SceneManager.eMAP_CREATE_TYPE.UI);
		return goChar;
	}

	static T AddIfMissing<T>(GameObject p_Obj) where T : Component
	{
		T component = p_Obj.GetComponent<T>();
		if (component == null)
		{
			component = p_Obj.AddComponent<T>();
		}
		return component;
	}

	/// <summary>
	/// Puts the item's model on the hero at its slot's bone, replacing the model that was there.
	/// Items without a model only change the slot.
	/// </summary>
	public static void EquipParts(PlayerInfo p_PlayerInfo, GameObject p_goChar, ItemData p_Item, ItemData.eITEM_SUB_KIND p_eSubKind, SceneManager.eMAP_CREATE_TYPE p_eType)
	{
		if (p_goChar == null || p_Item == null)
		{
			return;
		}
		if (p_PlayerInfo.equipedItems == null)
		{
			p_PlayerInfo.equipedItems = new Dictionary<ItemData.eITEM_SUB_KIND, GameObject>();
		}

		GameObject goOld;
		if (p_PlayerInfo.equipedItems.TryGetValue(p_eSubKind, out goOld) && goOld != null)
		{
			s_EquipParts.Remove(goOld);
			Object.Destroy(goOld);
		}
		p_PlayerInfo.equipedItems.Remove(p_eSubKind);

		if (string.IsNullOrEmpty(p_Item.ModelFileName))
		{
			return;
		}
		GameObject goPart = KSResource.AssetBundleInstantiate<GameObject>(p_Item.ModelFileName, false);
		if (goPart == null)
		{
			return;
		}

		Transform bone = FindBone(p_goChar.transform, p_eSubKind.ToString());
		goPart.transform.parent = bone != null ? bone : p_goChar.transform;
		goPart.transform.localPosition = Vector3.zero;
		goPart.transform.localRotation = Quaternion.identity;
		goPart.SetActive(true);

		p_PlayerInfo.equipedItems.Add(p_eSubKind, goPart);
		s_EquipParts.Add(goPart);

		CharacterBase charBase = p_goChar.GetComponent<CharacterBase>();
		Renderer[] renderers = goPart.GetComponentsInChildren<Renderer>(true);
		for (int i = 0; charBase != null && i < renderers.Length; ++i)
		{
			charBase.m_preFabRenderer.Add(renderers[i]);
		}
	}

	static Transform FindBone(Transform p_Node, string p_strName)
	{
		if (p_Node.name == p_strName)
		{
			return p_Node;
		}
		for (int i = 0; i < p_Node.childCount; ++i)
		{
			Transform found = FindBone(p_Node.GetChild(i), p_strName);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Shows (true) or hides every equipped item model.
	/// </summary>
	public static void SetHideEquipParts(bool p_bActive)
	{
		for (int i = s_EquipParts.Count - 1; i >= 0; --i)
		{
			if (s_EquipParts[i] == null)
			{
				s_EquipParts.RemoveAt(i);
				continue;
			}
			s_EquipParts[i].SetActive(p_bActive);
		}
	}

	/// <summary>
	/// A hero shown in a menu is drawn on the UI layer; one on the field on the character layer.
	/// </summary>
	public static void ShaderUISetting(GameObject p_goChar, bool p_bUI)
	{
		if (p_goChar == null)
		{
			return;
		}
		int iLayer = LayerMask.NameToLayer(p_bUI ? "UI" : "Character");
		if (iLayer < 0)
		{
			return;
		}
		Transform[] transforms = p_goChar.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < transforms.Length; ++i)
		{
			transforms[i].gameObject.layer = iLayer;
		}
	}
}
