using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ObteVex;

/// <summary>
/// The NPCs of the stage and the player's summoned heroes. It reads the NPC tables, builds every
/// NPC of the stage's spawn data (hidden, by spawn group) when the stage loads, shows a group when
/// an event trigger spawns it, keeps the list of NPCs in the fight, and tears them down with the
/// stage. It also keeps the player's summons (their table data, state and objects).
/// </summary>
public class NpcManager : BaseManager
{
	public enum eSTATUS
	{
		eNONE,
		eLOADED,		// 스테이지 Npc 생성 완료
	}

	/// <summary>
	/// The NPCs of one spawn group of the stage.
	/// </summary>
	public class NpcSpawnGroupInfo
	{
		public int Group_Index;
		public List<CharacterBase> m_NpcObjects = new List<CharacterBase>();
	}

	// 소환수 장착 슬롯 수
	public const int SUMMON_EQUIP_SLOT_MAX = 3;
	// 다음 등급까지 필요한 조각 수 (등급 1 기준), 등급마다 두 배
	public const int SUMMON_GRADE_PIECE_BASE = 10;

	private static NpcManager m_Instance;
	public static NpcManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(NpcManager).Name).AddComponent<NpcManager>();
				}
				else
				{
					m_Instance = new NpcManager();
				}
				m_Instance.Initialize();
			}
			return m_Instance;
		}
	}

	public eSTATUS npcMgrStatus = eSTATUS.eNONE;
	public bool m_bLoadNpcPrefab;

	// Npc 코드 -> NPC_DATA 행, 원형(archetype) -> NPC_MODEL_LIST 행
	public Dictionary<uint, int> m_NpcDataIndexs = new Dictionary<uint, int>();
	public Dictionary<int, int> m_NpcModelDic = new Dictionary<int, int>();

	// 스폰 그룹별 Npc
	public Dictionary<int, NpcSpawnGroupInfo> m_NpcSpawnGroupInfos = new Dictionary<int, NpcSpawnGroupInfo>();
	// 등장해서 전투중인 Npc
	List<CharacterBase> m_SpawnedNpcs = new List<CharacterBase>();
	// 스테이지의 모든 Npc
	List<CharacterBase> m_AllNpcs = new List<CharacterBase>();

	CharacterBase m_NpcBoss;

	// 드랍
	public GameObject m_DropGoldObj;
	public GameObject m_DropCoinObj;
	public GameObject m_DropCashObj;
	public List<DropItemInfo> m_dropItems = new List<DropItemInfo>();

	// 소환수
	public List<SummonData> m_PlayerSummonList = new List<SummonData>();
	public List<NpcInfo.NpcProp> m_PlayerSummonProp = new List<NpcInfo.NpcProp>();
	public List<NpcInfo.NpcModelList> m_PlayerSummonModelList = new List<NpcInfo.NpcModelList>();
	public NpcInfo.NpcProp[] m_PlayerEquipSummonProp = new NpcInfo.NpcProp[SUMMON_EQUIP_SLOT_MAX];
	public List<CharacterBase> m_PlayerSummonObjs = new List<CharacterBase>();

	Coroutine m_PetMenuCoroutine;

	public CharacterBase NpcBoss
	{
		get { return m_NpcBoss; }
	}

	/// <summary>
	/// A manager made again after the tables were read (CDataManager reads them once) indexes them
	/// again.
	/// </summary>
	public override void Initialize()
	{
		if (CExcelData_NPC_DATA.instance.NPC_DATABASE_nRecordCount > 0)
		{
			IndexTables();
		}
	}

	#region tables
	/// <summary>
	/// Reads NPC_DATA and NPC_MODEL_LIST and indexes them by NPC code and archetype; the friendly
	/// NPCs of NPC_DATA are the heroes a player can summon.
	/// </summary>
	public void LoadExcelDataTable()
	{
		CExcelData_NPC_DATA.instance.Create();
		CExcelData_NPC_DATA.instance.MEMORYTEXT_Create();
		CExcelData_NPC_MODEL_LIST.instance.Create();
		CExcelData_NPC_MODEL_LIST.instance.MEMORYTEXT_Create();
		CExcelData_NPC_FACTOR_DATA.instance.Create();

		IndexTables();
	}

	void IndexTables()
	{
		m_NpcDataIndexs.Clear();
		for (int i = 0; i < CExcelData_NPC_DATA.instance.NPC_DATABASE_nRecordCount; ++i)
		{
			uint unCode = CExcelData_NPC_DATA.instance.NPC_DATABASE_GetNPC_CODE(i);
			if (m_NpcDataIndexs.ContainsKey(unCode) == false)
			{
				m_NpcDataIndexs.Add(unCode, i);
			}
		}

		m_NpcModelDic.Clear();
		for (int i = 0; i < CExcelData_NPC_MODEL_LIST.instance.NPC_MODEL_LISTBASE_nRecordCount; ++i)
		{
			int iArcheType = (int)CExcelData_NPC_MODEL_LIST.instance.NPC_MODEL_LISTBASE_GetINDEX(i);
			if (m_NpcModelDic.ContainsKey(iArcheType) == false)
			{
				m_NpcModelDic.Add(iArcheType, i);
			}
		}

		InitSummonDatas();
	}

	/// <summary>
	/// A fresh copy of the NPC's table data (every NPC changes its own), or null for an unknown code.
	/// </summary>
	public NpcInfo.NpcProp GetNpcPropDataPublic(int p_iNpcCode)
	{
		int iIndex;
		if (m_NpcDataIndexs.TryGetValue((uint)p_iNpcCode, out iIndex) == false)
		{
			return null;
		}
		return new NpcInfo.NpcProp(iIndex);
	}

	public NpcInfo.NpcModelList GetNpcModel(NpcInfo.NpcProp p_Prop)
	{
		NpcInfo.NpcModelList model = new NpcInfo.NpcModelList();
		int iModelIndex;
		if (p_Prop != null && m_NpcModelDic.TryGetValue((int)p_Prop.Npc_ArcheType, out iModelIndex))
		{
			model.Model_Data_route = CExcelData_NPC_MODEL_LIST.instance.NPC_MODEL_LISTBASE_GetMODEL_DATA_ROUTE(iModelIndex);
			model.Model_Prefabs_Name = CExcelData_NPC_MODEL_LIST.instance.NPC_MODEL_LISTBASE_GetPREFABS_NAME(iModelIndex);
		}
		else
		{
			model.Model_Data_route = "Npc";
			model.Model_Prefabs_Name = p_Prop != null ? ("Npc_" + p_Prop.Npc_ArcheType) : "Npc";
		}
		return model;
	}

	/// <summary>
	/// The experience a kill of that NPC gives (NPC_DATA).
	/// </summary>
	public uint GetNpcExp(uint p_unNpcCode)
	{
		int iIndex;
		if (m_NpcDataIndexs.TryGetValue(p_unNpcCode, out iIndex))
		{
			return CExcelData_NPC_DATA.instance.NPC_DATABASE_GetNCP_EXP(iIndex);
		}
		return 0;
	}

	/// <summary>
	/// The level of the monsters of the floor being played (the first monster of the stage, else
	/// the corrected floor).
	/// </summary>
	public float GetNpcLevel()
	{
		for (int i = 0; i < m_AllNpcs.Count; ++i)
		{
			NpcAI npcAI = m_AllNpcs[i] != null ? m_AllNpcs[i].m_CharAi as NpcAI : null;
			if (npcAI != null && npcAI.m_NpcProp != null && npcAI.m_NpcProp.Npc_Type == eNPC_TYPE.eMONSTER)
			{
				return npcAI.m_NpcProp.Npc_Level;
			}
		}
		return InGameManager.instance.GetModefiedCurrentFloor();
	}

	/// <summary>
	/// How hard the boss is for the player: by how many levels it is above the player.
	/// </summary>
	public eBOSS_DIFFICULTY GetBossDifficulty()
	{
		if (m_NpcBoss == null || PlayerManager.instance.m_PlayerInfo == null || PlayerManager.instance.m_PlayerInfo.Count == 0)
		{
			return eBOSS_DIFFICULTY.EASY;
		}
		NpcAI bossAI = m_NpcBoss.m_CharAi as NpcAI;
		float fBossLevel = (bossAI != null && bossAI.m_NpcProp != null) ? bossAI.m_NpcProp.Npc_Level : m_NpcBoss.damageCalculationData.nCharacterLV;
		float fGap = fBossLevel - PlayerManager.instance.m_PlayerInfo[0].level;
		if (fGap <= -5) return eBOSS_DIFFICULTY.EASY;
		if (fGap <= 0) return eBOSS_DIFFICULTY.NORMAL;
		if (fGap <= 5) return eBOSS_DIFFICULTY.HARD;
		if (fGap <= 10) return eBOSS_DIFFICULTY.VERY_HARD;
		return eBOSS_DIFFICULTY.IMPOSSIBLE;
	}
	#endregion

	#region stage npcs
	/// <summary>
	/// Builds every NPC of the stage's spawn data, hidden, in its spawn group, and the drop coins.
	/// </summary>
	public void LoadStageNpcs()
	{
		ClearLists();

		List<NpcSpawnerData> spawners = SpawnDataManager.instance.NpcSpawnerDataList;
		for (int i = 0; spawners != null && i < spawners.Count; ++i)
		{
			NpcInfo.NpcProp prop = GetNpcPropDataPublic(spawners[i].m_nNpcCode);
			if (prop == null)
			{
				continue;
			}
			NpcInfo.NpcModelList model = GetNpcModel(prop);
			GameObject goNpc = LoadPrefabObjPublic(model.Model_Data_route + "/" + model.Model_Prefabs_Name, spawners[i], prop, model, false, false);
			if (goNpc == null)
			{
				continue;
			}

			CharacterBase npc = goNpc.GetComponent<CharacterBase>();
			NpcSpawnGroupInfo groupInfo;
			if (m_NpcSpawnGroupInfos.TryGetValue(spawners[i].m_nNpcSpawnerGroup, out groupInfo) == false)
			{
				groupInfo = new NpcSpawnGroupInfo();
				groupInfo.Group_Index = spawners[i].m_nNpcSpawnerGroup;
				m_NpcSpawnGroupInfos.Add(groupInfo.Group_Index, groupInfo);
			}
			((NpcAI)npc.m_CharAi).nNpcGroup = groupInfo.Group_Index;
			groupInfo.m_NpcObjects.Add(npc);
		}

		LoadDropObjects();
		npcMgrStatus = eSTATUS.eLOADED;
	}

	/// <summary>
	/// Builds one NPC from its prefab (a blank object when there is none) at the spawn point, with
	/// its AI, stats at full hit points and skills. The boss of the stage is remembered.
	/// </summary>
	public GameObject LoadPrefabObjPublic(string p_strPrefabPath, NpcSpawnerData p_Spawner, NpcInfo.NpcProp p_Prop, NpcInfo.NpcModelList p_Model, bool p_bActive, bool p_bSummon)
	{
		GameObject goNpc = KSResource.AssetBundleInstantiate<GameObject>(p_strPrefabPath, false);
		if (goNpc == null)
		{
			goNpc = new GameObject();
		}
		goNpc.SetActive(false);
		goNpc.name = "Npc_" + p_Spawner.m_nSpawnerID;

		Transform tr = goNpc.transform;
		tr.position = p_Spawner.m_v3Position;
		tr.eulerAngles = p_Spawner.m_v3EulerAngles;
		if (p_Spawner.m_v3LocalScale != Vector3.zero)
		{
			tr.localScale = p_Spawner.m_v3LocalScale;
		}

		CharacterBase npc = goNpc.GetComponent<CharacterBase>();
		if (npc == null)
		{
			npc = goNpc.AddComponent<CharacterBase>();
		}
		npc.InitCharacter();
		npc.m_CharacterType = p_bSummon ? eCharacter.eHERONPC : eCharacter.eNPC;
		npc.m_nSpawnerId = p_Spawner.m_nSpawnerID;
		npc.m_IngameObjectID = p_Spawner.m_nSpawnerID;
		npc.SetRevivalPosition(p_Spawner.m_v3Position);
		npc.SetCharEffectBone(tr);

		if (goNpc.GetComponent<NavMeshAgent>() == null)
		{
			goNpc.AddComponent<NavMeshAgent>();
		}
		if (goNpc.GetComponent<KSAnimation>() == null)
		{
			goNpc.AddComponent<KSAnimation>();
		}

		if (p_bSummon)
		{
			HeroNpcAI heroAI = goNpc.GetComponent<HeroNpcAI>();
			if (heroAI == null)
			{
				heroAI = goNpc.AddComponent<HeroNpcAI>();
			}
			npc.m_CharAi = heroAI;
			heroAI.Init(eAIType.eHERONPC, new AI.OnAiEventEnd(npc.OnAiEventEnd));
			heroAI.nUniqueID = p_Spawner.m_nSpawnerID;
			heroAI.SetCharacter_HeroNpc(p_Prop);
		}
		else
		{
			NpcAI npcAI = goNpc.GetComponent<NpcAI>();
			if (npcAI == null)
			{
				npcAI = goNpc.AddComponent<NpcAI>();
			}
			npc.m_CharAi = npcAI;
			npcAI.Init(eAIType.eNPC, new AI.OnAiEventEnd(npc.OnAiEventEnd));
			npcAI.nUniqueID = p_Spawner.m_nSpawnerID;
			npcAI.nFreeActivityRadius = p_Spawner.m_nFreeActivityRadius_cm / 100;
			npcAI.v3SourcePosition = p_Spawner.m_v3Position;
			npcAI.SetCharacter_Npc(p_Prop, p_Model, null, null);
		}

		// 스킬
		for (int i = 0; p_Prop.link_SkillCode != null && i < p_Prop.link_SkillCode.Count; ++i)
		{
			npc.GetAttackInfo(p_Prop.link_SkillCode[i]);
		}
		for (int i = 0; p_Prop.Npc_skill_Id != null && i < p_Prop.Npc_skill_Id.Length; ++i)
		{
			if (p_Prop.Npc_skill_Id[i] != 0)
			{
				npc.GetAttackInfo(p_Prop.Npc_skill_Id[i]);
			}
		}

		npc.RefreshStats();
		npc.damageCalculationData.fCURRENT_HIT_POINT = npc.damageCalculationData.fMAX_HIT_POINT;

		if (p_bSummon == false)
		{
			m_AllNpcs.Add(npc);
			if (p_Prop.Npc_Class == eNPC_CLASS.eBOSS || p_Prop.Npc_Class == eNPC_CLASS.eRAIDBOSS)
			{
				m_NpcBoss = npc;
			}
		}

		AttachBattleUI(npc);
		goNpc.SetActive(p_bActive);
		return goNpc;
	}

	/// <summary>
	/// The hit point bar and the damage numbers, when the scene has its UI camera.
	/// </summary>
	public static void AttachBattleUI(CharacterBase p_Char)
	{
		if (GameObject.FindGameObjectWithTag("UICamera") == null)
		{
			return;
		}
		if (p_Char.m_hpBar == null)
		{
			p_Char.m_hpBar = p_Char.gameObject.GetComponent<HPbar>();
			if (p_Char.m_hpBar == null)
			{
				p_Char.m_hpBar = p_Char.gameObject.AddComponent<HPbar>();
			}
		}
		if (p_Char.m_damageUI == null)
		{
			p_Char.m_damageUI = p_Char.gameObject.GetComponent<DamageUI>();
			if (p_Char.m_damageUI == null)
			{
				p_Char.m_damageUI = p_Char.gameObject.AddComponent<DamageUI>();
			}
		}
	}

	void LoadDropObjects()
	{
		if (m_DropGoldObj == null) m_DropGoldObj = LoadDropObject("Drop/Prefabs/Drop_Gold");
		if (m_DropCoinObj == null) m_DropCoinObj = LoadDropObject("Drop/Prefabs/Drop_Coin");
		if (m_DropCashObj == null) m_DropCashObj = LoadDropObject("Drop/Prefabs/Drop_Cash");
	}

	static GameObject LoadDropObject(string p_strPath)
	{
		GameObject goDrop = KSResource.AssetBundleInstantiate<GameObject>(p_strPath, false);
		if (goDrop == null)
		{
			goDrop = new GameObject(p_strPath);
		}
		if (goDrop.GetComponent<Animation>() == null)
		{
			goDrop.AddComponent<Animation>();
		}
		if (goDrop.GetComponent<AniMoveDrop>() == null)
		{
			goDrop.AddComponent<AniMoveDrop>();
		}
		goDrop.SetActive(false);
		return goDrop;
	}

	/// <summary>
	/// Shows the NPCs of a spawn group: they enter the fight.
	/// </summary>
	public void SpawnGroup(int p_iGroup)
	{
		NpcSpawnGroupInfo groupInfo;
		if (m_NpcSpawnGroupInfos.TryGetValue(p_iGroup, out groupInfo) == false)
		{
			return;
		}
		for (int i = 0; i < groupInfo.m_NpcObjects.Count; ++i)
		{
			SpawnNpc(groupInfo.m_NpcObjects[i]);
		}
	}

	/// <summary>
	/// Shows the next NPC of the group that is not in the fight yet; false when none is left.
	/// </summary>
	public bool SpawnNextOfGroup(int p_iGroup)
	{
		NpcSpawnGroupInfo groupInfo;
		if (m_NpcSpawnGroupInfos.TryGetValue(p_iGroup, out groupInfo) == false)
		{
			return false;
		}
		for (int i = 0; i < groupInfo.m_NpcObjects.Count; ++i)
		{
			CharacterBase npc = groupInfo.m_NpcObjects[i];
			if (npc != null && npc.gameObject.activeSelf == false && npc.m_CharState != CHAR_STATE.DEATH)
			{
				SpawnNpc(npc);
				return true;
			}
		}
		return false;
	}

	void SpawnNpc(CharacterBase p_Npc)
	{
		if (p_Npc == null || m_SpawnedNpcs.Contains(p_Npc))
		{
			return;
		}
		p_Npc.m_spwanTime = 0;
		p_Npc.gameObject.SetActive(true);
		p_Npc.SetChangeMotionState(MOTION_STATE.eMOTION_SPWAN);
		KSAnimation ksAnimation = p_Npc.ksAnimation;
		if (ksAnimation != null)
		{
			ksAnimation.Play("Spawn");
		}
		m_SpawnedNpcs.Add(p_Npc);
		// 등장 연출(스폰 애니메이션 또는 일정 시간) 후 대기 상태로
		NpcAI npcAI = p_Npc.m_CharAi as NpcAI;
		if (npcAI != null)
		{
			npcAI.SetSpwanStandByState();
		}
		if (p_Npc.m_EffectSkillManager != null)
		{
			p_Npc.m_EffectSkillManager.SetEffSPAWN(p_Npc);
		}
	}

	/// <summary>
	/// The NPCs in the fight (the list itself).
	/// </summary>
	public List<CharacterBase> GetNpcTargetsBySpwaned()
	{
		for (int i = m_SpawnedNpcs.Count - 1; i >= 0; --i)
		{
			if (m_SpawnedNpcs[i] == null)
			{
				m_SpawnedNpcs.RemoveAt(i);
			}
		}
		return m_SpawnedNpcs;
	}

	public void NpcSpwanedListRemove(CharacterBase p_Npc)
	{
		m_SpawnedNpcs.Remove(p_Npc);
	}

	/// <summary>
	/// Every NPC object of the stage, shown or not.
	/// </summary>
	public List<CharacterBase> GetMonsterCharObjects()
	{
		List<CharacterBase> list = new List<CharacterBase>();
		for (int i = 0; i < m_AllNpcs.Count; ++i)
		{
			if (m_AllNpcs[i] != null)
			{
				list.Add(m_AllNpcs[i]);
			}
		}
		return list;
	}

	/// <summary>
	/// The NPC of that spawn point.
	/// </summary>
	public CharacterBase GetNpcByIndex(int p_iSpawnerID)
	{
		for (int i = 0; i < m_AllNpcs.Count; ++i)
		{
			if (m_AllNpcs[i] != null && m_AllNpcs[i].m_nSpawnerId == p_iSpawnerID)
			{
				return m_AllNpcs[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The NPC code of the NPC at that spawn point, 0 when there is none.
	/// </summary>
	public uint GetNpcBySpawnerID(int p_iSpawnerID)
	{
		CharacterBase npc = GetNpcByIndex(p_iSpawnerID);
		NpcAI npcAI = npc != null ? npc.m_CharAi as NpcAI : null;
		return (npcAI != null && npcAI.m_NpcProp != null) ? npcAI.m_NpcProp.Npc_Code : 0;
	}

	/// <summary>
	/// Whether every NPC of the group has died.
	/// </summary>
	public bool IsGroupAllDie(int p_iGroup)
	{
		NpcSpawnGroupInfo groupInfo;
		if (m_NpcSpawnGroupInfos.TryGetValue(p_iGroup, out groupInfo) == false)
		{
			return false;
		}
		for (int i = 0; i < groupInfo.m_NpcObjects.Count; ++i)
		{
			if (groupInfo.m_NpcObjects[i] != null && groupInfo.m_NpcObjects[i].m_CharState != CHAR_STATE.DEATH)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// An NPC started fighting: the rest of its group joins in against the same target.
	/// </summary>
	public void AlarmGroup(CharacterBase p_Npc)
	{
		NpcAI npcAI = p_Npc.m_CharAi as NpcAI;
		NpcSpawnGroupInfo groupInfo;
		if (npcAI == null || p_Npc.attackTarget == null || m_NpcSpawnGroupInfos.TryGetValue(npcAI.nNpcGroup, out groupInfo) == false)
		{
			return;
		}
		for (int i = 0; i < groupInfo.m_NpcObjects.Count; ++i)
		{
			CharacterBase member = groupInfo.m_NpcObjects[i];
			if (member == null || member == p_Npc || member.m_CharState == CHAR_STATE.DEATH || member.gameObject.activeSelf == false)
			{
				continue;
			}
			NpcAI memberAI = member.m_CharAi as NpcAI;
			if (memberAI != null && memberAI.IsBattle() == false)
			{
				member.SetAttackTarget(p_Npc.attackTarget, false);
				memberAI.BattleBegin();
			}
		}
	}

	/// <summary>
	/// Every NPC in the fight dies at once (the floor ends, the boss is called).
	/// </summary>
	public void SetAllNpcDie()
	{
		List<CharacterBase> npcs = new List<CharacterBase>(GetNpcTargetsBySpwaned());
		for (int i = 0; i < npcs.Count; ++i)
		{
			if (npcs[i] != null && npcs[i].m_CharState != CHAR_STATE.DEATH)
			{
				npcs[i].damageCalculationData.fCURRENT_HIT_POINT = 0;
				npcs[i].CheckDie(DIE_TYPE.eDIE_NORMAL);
			}
		}
	}

	/// <summary>
	/// Every NPC stops what it does (the stage ended). NPCs never shown yet have not woken up (their
	/// AI has no actions) and are left as they are.
	/// </summary>
	public void SetNpcActionStop()
	{
		for (int i = 0; i < m_AllNpcs.Count; ++i)
		{
			NpcAI npcAI = m_AllNpcs[i] != null ? m_AllNpcs[i].m_CharAi as NpcAI : null;
			if (npcAI != null && IsAwake(m_AllNpcs[i]))
			{
				m_AllNpcs[i].attackTarget = null;
				npcAI.SetStopState();
			}
		}
	}

	/// <summary>
	/// Shows or hides the HP bars of the NPCs shown so far (the others have made no bar yet).
	/// </summary>
	public void HideAllNpcHPbar(bool p_bActive)
	{
		for (int i = 0; i < m_AllNpcs.Count; ++i)
		{
			if (m_AllNpcs[i] != null && m_AllNpcs[i].m_hpBar != null && IsAwake(m_AllNpcs[i]))
			{
				m_AllNpcs[i].m_hpBar.SetActiveHPBar(p_bActive);
			}
		}
	}

	// An NPC made while hidden wakes up (its components' Awake) when it is first shown.
	static bool IsAwake(CharacterBase p_Npc)
	{
		return p_Npc.m_CharAi != null && p_Npc.m_CharAi.GetAIController() != null;
	}

	public void AllClearNPCHPbar()
	{
		for (int i = 0; i < m_AllNpcs.Count; ++i)
		{
			if (m_AllNpcs[i] != null && m_AllNpcs[i].m_hpBar != null)
			{
				m_AllNpcs[i].m_hpBar.DeleteUIHP();
			}
		}
	}

	public void SelDeleteDamageUI()
	{
		DamageUIManager.instance.RemoveDamageGroupPool();
	}

	/// <summary>
	/// Removes the stage's NPCs; the summons stay.
	/// </summary>
	public void ClearLists()
	{
		for (int i = 0; i < m_AllNpcs.Count; ++i)
		{
			if (m_AllNpcs[i] != null)
			{
				if (m_AllNpcs[i].m_hpBar != null)
				{
					m_AllNpcs[i].m_hpBar.DeleteUIHP();
				}
				Object.Destroy(m_AllNpcs[i].gameObject);
			}
		}
		m_AllNpcs.Clear();
		m_SpawnedNpcs.Clear();
		m_NpcSpawnGroupInfos.Clear();
		m_NpcBoss = null;
		npcMgrStatus = eSTATUS.eNONE;
	}

	/// <summary>
	/// Removes the dropped coins still lying on the field.
	/// </summary>
	public void DestroyDropObjects()
	{
		for (int i = 0; i < m_dropItems.Count; ++i)
		{
			DropItemInfo dropItem = m_dropItems[i];
			for (int j = 0; dropItem.m_dGold != null && j < dropItem.m_dGold.Count; ++j)
			{
				if (dropItem.m_dGold[j] != null)
				{
					Object.Destroy(dropItem.m_dGold[j]);
				}
			}
			if (dropItem.m_dGold != null)
			{
				dropItem.ClearDropList();
			}
		}
		m_dropItems.Clear();
	}
	#endregion

	#region summons
	/// <summary>
	/// Sets up the list of summonable heroes (the friendly NPCs of NPC_DATA, in table order) with
	/// nothing acquired, and no summon equipped.
	/// </summary>
	public void InitSummonDatas()
	{
		SetSummonAllStop(true);
		for (int i = 0; i < m_PlayerSummonObjs.Count; ++i)
		{
			if (m_PlayerSummonObjs[i] != null)
			{
				Object.Destroy(m_PlayerSummonObjs[i].gameObject);
			}
		}
		m_PlayerSummonObjs.Clear();
		m_PlayerSummonList.Clear();
		m_PlayerSummonProp.Clear();
		m_PlayerSummonModelList.Clear();
		m_PlayerEquipSummonProp = new NpcInfo.NpcProp[SUMMON_EQUIP_SLOT_MAX];
		PetManager.Instance.Reset();

		for (int i = 0; i < CExcelData_NPC_DATA.instance.NPC_DATABASE_nRecordCount; ++i)
		{
			if ((eTargetState)CExcelData_NPC_DATA.instance.NPC_DATABASE_GetIDENTITY_FRIENDLY(i) != eTargetState.eFRIENDLY)
			{
				continue;
			}
			int iContentIndex = m_PlayerSummonProp.Count;
			NpcInfo.NpcProp prop = new NpcInfo.NpcProp(i);
			prop.Summon_nContentIndex = iContentIndex;
			prop.Summon_EquipIndex = -1;
			prop.Summon_EquipObjIndex = -1;
			prop.Grade = 1;
			prop.SummonExpLevel = 1;
			prop.SummonLevelMaxExp = HeroMedalLvUpFactorData.GetSummonMaxExp(1);
			// The abilities of grades 2-5 (Pet.Initialize, UI_SummonInfo.SetGradeUp): NPC_DATA names none.
			for (int iGrade = 1; iGrade < PetManager.Instance.m_SummonMaxGrade; ++iGrade)
			{
				prop.SummonPropety.Add(new NpcInfo.SummonPropetyOptions());
			}
			m_PlayerSummonProp.Add(prop);
			m_PlayerSummonModelList.Add(GetNpcModel(prop));

			SummonData summonData = new SummonData();
			summonData.nContentIndex = iContentIndex;
			summonData.m_PlayerSummonName = prop.Npc_NameID;
			float fScale = CExcelData_NPC_DATA.instance.NPC_DATABASE_GetNPC_SCALE(i);
			summonData.m_PlayerSummonScale = fScale > 0 ? fScale : 1f;
			summonData.ExpLevel = 1;
			summonData.Grade = 1;
			summonData.EquipIdx = -1;
			m_PlayerSummonList.Add(summonData);
			PetManager.Instance.AddPet(summonData, prop);
		}
	}

	/// <summary>
	/// Builds an equipped summon: a hero that follows the player and fights beside it.
	/// </summary>
	public GameObject LoadPlayerSummonPrefabObj(string p_strPath, NpcInfo.NpcProp p_Prop, NpcInfo.NpcModelList p_Model, int p_iContentIndex, bool p_bActive, Transform p_Parent)
	{
		if (p_Prop == null)
		{
			return null;
		}
		NpcSpawnerData spawner = new NpcSpawnerData();
		spawner.m_nSpawnerID = 100000 + p_iContentIndex;
		spawner.m_nNpcCode = (int)p_Prop.Npc_Code;
		spawner.m_v3LocalScale = Vector3.one;
		if (PlayerManager.instance.m_PlayerInfo != null && PlayerManager.instance.m_PlayerInfo.Count > 0 && PlayerManager.instance.m_PlayerInfo[0].playerObj != null)
		{
			Transform player = PlayerManager.instance.m_PlayerInfo[0].playerObj.transform;
			spawner.m_v3Position = player.position - player.forward * 1.5f + player.right * (m_PlayerSummonObjs.Count - 1);
			spawner.m_v3EulerAngles = player.eulerAngles;
		}

		GameObject goSummon = LoadPrefabObjPublic(p_strPath, spawner, p_Prop, p_Model, p_bActive, true);
		if (p_Parent != null)
		{
			goSummon.transform.parent = p_Parent;
		}
		p_Prop.Summon_EquipObjIndex = m_PlayerSummonObjs.Count;
		CharacterBase summon = goSummon.GetComponent<CharacterBase>();
		summon.m_SummonSlotIndex = p_iContentIndex;
		m_PlayerSummonObjs.Add(summon);
		return goSummon;
	}

	/// <summary>
	/// A summon died: it stays down until the next floor; the pets' buffs are summed again.
	/// </summary>
	public void OnSummonDie(CharacterBase p_Summon)
	{
		NpcInfo.NpcProp prop = p_Summon.m_CharAi != null ? p_Summon.m_CharAi.GetNpcProp() : null;
		if (prop == null)
		{
			return;
		}
		prop.Summon_Check_Die = true;
		if (prop.Summon_nContentIndex >= 0 && prop.Summon_nContentIndex < m_PlayerSummonList.Count)
		{
			m_PlayerSummonList[prop.Summon_nContentIndex].Die = true;
		}
		PetManager.Instance.PetDown(prop, p_Summon.damageCalculationData);
	}

	/// <summary>
	/// The pieces a summon needs to reach its next grade (doubling with each grade); 0 at the top.
	/// </summary>
	public int NextGradePieceCount(NpcInfo.NpcProp p_Prop)
	{
		if (p_Prop == null || p_Prop.Grade >= PetManager.Instance.m_SummonMaxGrade)
		{
			return 0;
		}
		return SUMMON_GRADE_PIECE_BASE << (Mathf.Max(1, p_Prop.Grade) - 1);
	}

	/// <summary>
	/// A summon's level or experience changed: its summon data and its fighting stats follow.
	/// </summary>
	public void Set_SummonExpAbility(NpcInfo.NpcProp p_Prop)
	{
		if (p_Prop == null)
		{
			return;
		}
		if (p_Prop.Summon_nContentIndex >= 0 && p_Prop.Summon_nContentIndex < m_PlayerSummonList.Count)
		{
			SummonData summonData = m_PlayerSummonList[p_Prop.Summon_nContentIndex];
			summonData.ExpLevel = (int)p_Prop.SummonExpLevel;
			summonData.Exp = p_Prop.SummonExp;
			summonData.Grade = p_Prop.Grade;
		}
		for (int i = 0; i < m_PlayerSummonObjs.Count; ++i)
		{
			if (m_PlayerSummonObjs[i] != null && m_PlayerSummonObjs[i].m_CharAi != null && m_PlayerSummonObjs[i].m_CharAi.GetNpcProp() == p_Prop)
			{
				SetEquipRefresh(m_PlayerSummonObjs[i]);
			}
		}
	}

	/// <summary>
	/// Works a summon's stats out again and heals it to full.
	/// </summary>
	public void SetEquipRefresh(CharacterBase p_Summon)
	{
		if (p_Summon == null)
		{
			return;
		}
		p_Summon.RefreshStats();
		p_Summon.damageCalculationData.fCURRENT_HIT_POINT = p_Summon.damageCalculationData.fMAX_HIT_POINT;
	}

	/// <summary>
	/// A summon stops fighting and stands where it is.
	/// </summary>
	public void SetSummonStop(CharacterBase p_Summon)
	{
		HeroNpcAI heroAI = p_Summon != null ? p_Summon.m_CharAi as HeroNpcAI : null;
		if (heroAI != null)
		{
			heroAI.SetWork(false);
		}
	}

	/// <summary>
	/// Every summon stops; with p_bHide they are also put away.
	/// </summary>
	public void SetSummonAllStop(bool p_bHide)
	{
		for (int i = 0; i < m_PlayerSummonObjs.Count; ++i)
		{
			if (m_PlayerSummonObjs[i] == null)
			{
				continue;
			}
			SetSummonStop(m_PlayerSummonObjs[i]);
			if (p_bHide)
			{
				m_PlayerSummonObjs[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Every living summon fights again (or, false, stops).
	/// </summary>
	public void SetSummonAllWork(bool p_bWork)
	{
		for (int i = 0; i < m_PlayerSummonObjs.Count; ++i)
		{
			HeroNpcAI heroAI = m_PlayerSummonObjs[i] != null ? m_PlayerSummonObjs[i].m_CharAi as HeroNpcAI : null;
			if (heroAI != null)
			{
				heroAI.SetWork(p_bWork && m_PlayerSummonObjs[i].m_CharState != CHAR_STATE.DEATH);
			}
		}
	}

	/// <summary>
	/// Stops the effects every summon plays.
	/// </summary>
	public void SetSummonAllEffect_Init()
	{
		for (int i = 0; i < m_PlayerSummonObjs.Count; ++i)
		{
			if (m_PlayerSummonObjs[i] != null && m_PlayerSummonObjs[i].m_EffectSkillManager != null)
			{
				m_PlayerSummonObjs[i].m_EffectSkillManager.StopAllEffect();
			}
		}
	}

	/// <summary>
	/// Plays a clip on the summon shown in the pet menu (looping, or once then back to idle).
	/// </summary>
	public void PetMenuStartCoroutine(Animation p_Animation, string p_strClip, bool p_bLoop)
	{
		PetMenuStopCoroutine();
		if (p_Animation == null)
		{
			return;
		}
		MonoBehaviour runner = MainManager.instance;
		if (runner == null)
		{
			return;
		}
		m_PetMenuCoroutine = runner.StartCoroutine(PlayPetMenuClip(p_Animation, p_strClip, p_bLoop));
	}

	public void PetMenuStopCoroutine()
	{
		if (m_PetMenuCoroutine != null && MainManager.instance != null)
		{
			MainManager.instance.StopCoroutine(m_PetMenuCoroutine);
		}
		m_PetMenuCoroutine = null;
	}

	IEnumerator PlayPetMenuClip(Animation p_Animation, string p_strClip, bool p_bLoop)
	{
		do
		{
			if (p_Animation == null)
			{
				yield break;
			}
			p_Animation.Play(p_strClip);
			AnimationClip clip = p_Animation.GetClip(p_strClip);
			yield return new WaitForSeconds(clip != null ? clip.length : 1.0f);
		}
		while (p_bLoop);

		if (p_Animation != null && p_strClip != "Idle")
		{
			p_Animation.Play("Idle");
		}
		m_PetMenuCoroutine = null;
	}
	#endregion

	public override void Destroy()
	{
		ClearLists();
		DestroyDropObjects();
	}
}
