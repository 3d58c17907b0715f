/*
 * Test panel that spawns one NPC by code and lists its skills as buttons that make it use them.
 * NpcCreateClick reads the code from NpcTestToolManager's controller; it clears the NPC manager's
 * spawn groups and spawned targets along with the earlier test NPC and table, then loads the NPC's
 * prefab at a fixed spot as group 1. The NpcEnable coroutine activates it, sets it idle and at
 * peace, clones a hidden table template and fills index maps of animation names and skill codes.
 * InitContents fills each row, and SelectSlot sends the chosen skill to the NPC's AI as a normal
 * attack or a skill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObteVex;
using blame_messages;

public class UI_NpcTestTool : BaseUIComponent
{
	//Npc Create
	private UIButton m_btNpcCreate = null;

	private CharacterBase m_CreateNpcCharacterBase;
	private GameObject m_gobjBaseTable = null;
	private KSTableUtil m_Table = null;
	private Animation m_Animation = null;
	/// <summary>
	/// Keys run 0, 1, 2 … in the order entries are added, and are matched to a table row's real
	/// index.
	/// </summary>
	private Dictionary<int, string> m_dcAnimationIndex = null;
	private Dictionary<int, int> m_dcSkillCode = null;

    void Awake( )
	{
		m_dcAnimationIndex = new Dictionary<int, string>( );
		m_dcSkillCode = new Dictionary<int, int>( );

		m_btNpcCreate = transform.FindChild("Bt_NpcCreate").GetComponent<UIButton>();
		EventDelegate.Set(m_btNpcCreate.onClick, () => NpcCreateClick());

		m_gobjBaseTable = transform.FindChild("UI_DragScrollView").gameObject;
		// The template is hidden; NpcEnable shows clones of it.
		m_gobjBaseTable.SetActive(false);
    }

	private void NpcCreateClick()
	{
		int nNpcCode = NpcTestToolManager.instance.npcTestToolController.m_nNpcCode;
		// An unknown code logs and returns before anything is cleared, so the earlier NPC stays.
		if(NpcManager.instance.m_NpcDataIndexs.ContainsKey((uint)nNpcCode) == false)
		{
			Debug.Log("해당 NpcCode는 테이블에 없습니다.");
			return;
		}

		Debug.Log(nNpcCode);

		NpcManager.NpcSpawnGroupInfo spawnGroupInfo = null;

		// Emptied so the new NPC becomes the only spawned target and group 1 can be added again
		// below.
		NpcManager.instance.m_NpcSpawnGroupInfos.Clear();
		NpcManager.instance.GetNpcTargetsBySpwaned().Clear();


		m_dcAnimationIndex.Clear();
		m_dcSkillCode.Clear();

		if(m_CreateNpcCharacterBase != null)
		{
			Destroy(m_CreateNpcCharacterBase.gameObject);
		}

		if(m_Table != null)
			Destroy(m_Table.gameObject);

		NpcInfo.NpcProp tmpNpcProp = NpcManager.instance.GetNpcPropDataPublic(nNpcCode);

		string strPrefabsFullName = string.Empty;
		
		NpcInfo.NpcModelList tmpNpcModel = new NpcInfo.NpcModelList( );
		
		// The model row is found through m_NpcModelDic by archetype; route and prefab name are
		// joined as "route/name", e.g. "A" and "B" give "A/B".
		tmpNpcModel.Model_Data_route = CExcelData_NPC_MODEL_LIST.instance.NPC_MODEL_LISTBASE_GetMODEL_DATA_ROUTE(NpcManager.instance.m_NpcModelDic[(int)tmpNpcProp.Npc_ArcheType]);
		tmpNpcModel.Model_Prefabs_Name = CExcelData_NPC_MODEL_LIST.instance.NPC_MODEL_LISTBASE_GetPREFABS_NAME(NpcManager.instance.m_NpcModelDic[(int)tmpNpcProp.Npc_ArcheType]);
		
		strPrefabsFullName = tmpNpcModel.Model_Data_route + "/" + tmpNpcModel.Model_Prefabs_Name;
		
		NpcSpawnerData tmpNpcSpawnerData = new NpcSpawnerData();
		
		// The spawn data is fixed: spawner and group 1, and the same position, no rotation and
		// unit scale on every click.
		tmpNpcSpawnerData.m_nSpawnerID = 1;
		tmpNpcSpawnerData.m_nNpcSpawnerGroup = 1;
		tmpNpcSpawnerData.m_nNpcCode = nNpcCode;
		tmpNpcSpawnerData.m_nFreeActivityRadius_cm = 5;
		tmpNpcSpawnerData.m_nAIGroupID = (int)tmpNpcProp.Ai_Pattern_id;
		tmpNpcSpawnerData.m_v3Position = new Vector3(36.59f, 11.22f, 12.9f);
		tmpNpcSpawnerData.m_v3EulerAngles = new Vector3(0, 0, 0);
		tmpNpcSpawnerData.m_v3LocalScale = new Vector3(1, 1, 1);
		
		Debug.Log(strPrefabsFullName);

		m_CreateNpcCharacterBase = NpcManager.instance.LoadPrefabObjPublic(strPrefabsFullName, tmpNpcSpawnerData, tmpNpcProp, tmpNpcModel, false, false).GetComponent<CharacterBase>();
		NpcTestToolManager.instance.createNpc = m_CreateNpcCharacterBase;

		spawnGroupInfo = new NpcManager.NpcSpawnGroupInfo();
		spawnGroupInfo.m_NpcObjects = new List<CharacterBase>();
		spawnGroupInfo.Group_Index = tmpNpcSpawnerData.m_nNpcSpawnerGroup;
		((NpcAI)m_CreateNpcCharacterBase.m_CharAi).nNpcGroup = spawnGroupInfo.Group_Index;
		spawnGroupInfo.m_NpcObjects.Add(m_CreateNpcCharacterBase);
		NpcManager.instance.GetNpcTargetsBySpwaned().Add(m_CreateNpcCharacterBase);
		NpcManager.instance.m_NpcSpawnGroupInfos.Add(tmpNpcSpawnerData.m_nNpcSpawnerGroup, spawnGroupInfo);

		StartCoroutine("NpcEnable");
	}

	IEnumerator NpcEnable()
	{
		// The steps are spread over frames: activate, wait a frame, set idle and peace, wait a
		// frame, then build the table.
		m_CreateNpcCharacterBase.gameObject.SetActive(true);

		yield return null;

		m_CreateNpcCharacterBase.SetChangeMotionState(MOTION_STATE.eMOTION_IDLE);
		((NpcAI)m_CreateNpcCharacterBase.m_CharAi).SetPeaceState( );

		yield return null;

		GameObject gobjCreateTable = Object.Instantiate(m_gobjBaseTable) as GameObject;
		gobjCreateTable.SetActive(true);
		// The clone takes the template's parent, position and scale, so it sits where the template
		// was.
		gobjCreateTable.transform.parent = m_gobjBaseTable.transform.parent;
		gobjCreateTable.transform.localPosition = m_gobjBaseTable.transform.localPosition;
		gobjCreateTable.transform.localScale = m_gobjBaseTable.transform.localScale;

		m_Table = gobjCreateTable.AddComponent<KSTableUtil>();

		m_Animation = m_CreateNpcCharacterBase.GetComponent<Animation>();
		int nIndex = 0;
		// Clip names are indexed in enumeration order, and states without a clip are skipped
		// without using an index.
		foreach (AnimationState state in m_Animation)
		{
			AnimationClip ac = m_Animation.GetClip(state.name);
			if (ac == null) continue;
			{
				m_dcAnimationIndex.Add(nIndex++, ac.name);
			}
		}

		// Skill indexes restart at 0: normal skills first, then active skills, with zero codes
		// skipped. Example: link_SkillCode {101, 0} and Npc_skill_Id {0, 205, 206} give {0:101,
		// 1:205, 2:206}.
		nIndex = 0;
		
		NpcInfo.NpcProp tmpNpcProp = ((NpcAI)m_CreateNpcCharacterBase.m_CharAi).m_NpcProp;

		foreach(int nNormalSkillCode in tmpNpcProp.link_SkillCode)
		{
			Debug.Log("NormalSkill " + nNormalSkillCode);
			if(nNormalSkillCode == 0)
				continue;

			m_dcSkillCode.Add(nIndex++, nNormalSkillCode);
		}

		int[] nSkillCodeArray = tmpNpcProp.Npc_skill_Id;
		for(int i = 0, imax = nSkillCodeArray.Length; i < imax; i++)
		{
			Debug.Log("ActiveSkill " + nSkillCodeArray[i]);
			if(nSkillCodeArray[i] == 0)
				continue;

			m_dcSkillCode.Add(nIndex++, nSkillCodeArray[i]);
		}

		// Row count follows the skill list only; the animation map is read with the same index and
		// may hold fewer entries (a row past them has no animation name).
		m_Table.SetInit(InitContents, m_dcSkillCode.Count);
	}
	
	void InitContents( GameObject go, int nWrapIndex, int nRealIndex)
	{
		// Rows can be reused for other indexes, so the component is added only once and its
		// indexes are overwritten.
		if(go.GetComponent<TableItemRealIndex>() == null)
			go.AddComponent<TableItemRealIndex>();

		go.GetComponent<TableItemRealIndex>().nRealIndex = nRealIndex;
		go.GetComponent<TableItemRealIndex>().nWrapIndex = nWrapIndex;

		UILabel m_lbName = go.transform.FindChild("Lb_Name").GetComponent<UILabel>();

		Debug.Log(nRealIndex);
		Debug.Log(m_dcSkillCode[nRealIndex]);
		// The skill code is mapped through skillCodeDic to the row that holds the name.
		m_lbName.text = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_NAME(SkillDataManager.instance.skillCodeDic[m_dcSkillCode[nRealIndex]]);

		string strAnimationName;
		// Leaves the name null when no animation has this index.
		m_dcAnimationIndex.TryGetValue(nRealIndex, out strAnimationName);
		UIButton btItem = go.GetComponent<UIButton>();
		// Set replaces the handler of a reused row, so a click calls only the current row's slot.
		EventDelegate.Set(btItem.onClick, () => SelectSlot(go, nRealIndex, strAnimationName, nRealIndex));
	}

	void SelectSlot( GameObject p_gobjContent, int p_nSlotIndex, string p_strAnimationName, int p_nIndex)
	{

		int[] nSkillCodeArray = ((NpcAI)m_CreateNpcCharacterBase.m_CharAi).m_NpcProp.Npc_skill_Id;

		int nSkillCode = m_dcSkillCode[p_nIndex];

		bool isNormalSkill = true;
		// A code found in Npc_skill_Id is treated as a skill, and any other code as a normal
		// attack; a code in both lists counts as a skill.
		for(int i = 0, imax = nSkillCodeArray.Length; i < imax; i++)
		{
			if(nSkillCodeArray[i] == nSkillCode)
			{
				isNormalSkill = false;
				break;
			}
		}
		if(isNormalSkill)
			((NpcAI)m_CreateNpcCharacterBase.m_CharAi).SetNormalAttackState(m_dcSkillCode[p_nIndex], null);
		else
			((NpcAI)m_CreateNpcCharacterBase.m_CharAi).SetSkillState(m_dcSkillCode[p_nIndex]);
	}
}
