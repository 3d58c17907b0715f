using System.Collections.Generic;
using UnityEngine;
using blame_messages;
using ObteVex;

/// <summary>
/// Keeps the missions of the MISSION_DATA table with the player's progress on them: counts the
/// events the game reports (CheckMission*), takes the server's saved progress (LoadMission), and
/// tracks which rewards are ready (the new marks) and which was last asked for
/// (m_RewardMissionData).
/// </summary>
public class MissionManager : BaseManager
{
	private static MissionManager m_Instance = null;

	public static MissionManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(MissionManager).Name).AddComponent<MissionManager>();
				}
				else
				{
					m_Instance = new MissionManager();
				}
			}
			return m_Instance;
		}
	}

	private Dictionary<eMISSION_TYPE, MissionList> m_dicMissionLists = new Dictionary<eMISSION_TYPE, MissionList>();
	private Dictionary<uint, MissionData> m_dicMissionByIndex = new Dictionary<uint, MissionData>();
	// The TID a mission of a "specific" kind asks for (the INDEX_DATA column), by mission index.
	private Dictionary<uint, uint> m_dicMissionTarget = new Dictionary<uint, uint>();

	public MissionList m_DailyMission { get; private set; }

	/// <summary>
	/// Missions whose goal is the number of stage stars; they have no tab of their own.
	/// </summary>
	public List<MissionData> m_TotalStageMissions = new List<MissionData>();
	public int m_CurStageMissionIdx;

	/// <summary>
	/// The mission whose reward was asked for; the reward reply applies to it.
	/// </summary>
	public MissionData m_RewardMissionData;

	/// <summary>
	/// The tab the mission screen opens on.
	/// </summary>
	public eMISSION_TYPE m_eMissionUITab = eMISSION_TYPE.eDAILY;

	/// <summary>
	/// Builds the missions from MISSION_DATA. A row's INDEX tells its tab and kind in its leading
	/// digits: the first digit is the eMISSION_TYPE (1, 4 or 9) and the next two the eMISSION_KIND
	/// (11 to 49); a row with another first digit is a stage star mission. MISSION_VALUE is the
	/// goal, INDEX_DATA the TID a "specific" kind asks for.
	/// </summary>
	public override void Initialize()
	{
		m_dicMissionLists.Clear();
		m_dicMissionByIndex.Clear();
		m_dicMissionTarget.Clear();
		m_TotalStageMissions.Clear();
		m_CurStageMissionIdx = 0;

		m_DailyMission = new MissionList(eMISSION_TYPE.eDAILY);
		m_dicMissionLists.Add(eMISSION_TYPE.eDAILY, m_DailyMission);
		m_dicMissionLists.Add(eMISSION_TYPE.eNORMAL, new MissionList(eMISSION_TYPE.eNORMAL));
		m_dicMissionLists.Add(eMISSION_TYPE.eACHIEVEMENT, new MissionList(eMISSION_TYPE.eACHIEVEMENT));

		CExcelData_MISSION_DATA table = CExcelData_MISSION_DATA.instance;
		if (table.Create() == false)
			return;
		table.MEMORYTEXT_Create();

		for (int i = 0; i < table.MISSION_DATABASE_nRecordCount; ++i)
		{
			MissionData data = new MissionData();
			data.mission_Index = table.MISSION_DATABASE_GetINDEX(i);
			data.mission_Value = (long)table.MISSION_DATABASE_GetMISSION_VALUE(i);
			data.mission_Repeat = table.MISSION_DATABASE_GetMISSION_REPEAT(i);
			data.mission_Name = table.MISSION_DATABASE_GetMISSION_NAME(i);
			data.mission_Desc = table.MISSION_DATABASE_GetMISSION_DESC(i);
			data.reward_Type = (eMISSION_REWARD_TYPE)table.MISSION_DATABASE_GetREWARD_TYPE(i);
			data.reward_Index_Warrior = table.MISSION_DATABASE_GetREWARD_INDEX(i);
			data.reward_Index_Magician = table.MISSION_DATABASE_GetREWARD_INDEX2(i);
			data.reward_Value = table.MISSION_DATABASE_GetREWARD_VALUE(i);
			data.currentProgress = 0;
			data.missionState = eMISSION_CLEAR_STATE.eNOT_CLEAR;

			string strIndex = data.mission_Index.ToString();
			int nType = strIndex[0] - '0';
			int nKind = strIndex.Length >= 3 ? int.Parse(strIndex.Substring(1, 2)) : 0;
			data.mission_Kind = (eMISSION_KIND)nKind;

			m_dicMissionByIndex[data.mission_Index] = data;
			m_dicMissionTarget[data.mission_Index] = table.MISSION_DATABASE_GetINDEX_DATA(i);

			if (m_dicMissionLists.ContainsKey((eMISSION_TYPE)nType))
			{
				m_dicMissionLists[(eMISSION_TYPE)nType].missionData.Add(data);
			}
			else
			{
				m_TotalStageMissions.Add(data);
			}
		}
	}

	public override void Process()
	{
	}

	public override void Destroy()
	{
		base.Destroy();
	}

	/// <summary>
	/// Takes the progress the server keeps: a mission it lists gets its count and, when rewarded,
	/// the cleared state; the others keep theirs.
	/// </summary>
	public void LoadMission(List<MissionInfo> missions)
	{
		if (missions == null)
			return;

		for (int i = 0; i < missions.Count; ++i)
		{
			MissionData data;
			if (m_dicMissionByIndex.TryGetValue(missions[i].index, out data) == false)
				continue;

			data.currentProgress = (long)missions[i].count;
			if (missions[i].is_reward)
				data.missionState = eMISSION_CLEAR_STATE.eHAVE_CLEARED;
			else
				data.missionState = data.currentProgress >= data.mission_Value ? eMISSION_CLEAR_STATE.eCLEAR : eMISSION_CLEAR_STATE.eNOT_CLEAR;
		}
		SetNewMarkOnEachMission();
	}

	public List<MissionData> GetCurrMissionDataList(eMISSION_TYPE eType)
	{
		return m_dicMissionLists[eType].missionData;
	}

	/// <summary>
	/// One more of the kind happened: every mission of it still running counts one.
	/// </summary>
	public void CheckMission(eMISSION_KIND eKind)
	{
		foreach (MissionData data in m_dicMissionByIndex.Values)
		{
			if (data.mission_Kind == eKind)
				AddProgress(data, data.currentProgress + 1);
		}
	}

	/// <summary>
	/// A level or streak reached: the missions of the kind take the value as their progress.
	/// </summary>
	public void CheckMission_RechedType(eMISSION_KIND eKind, uint unValue)
	{
		foreach (MissionData data in m_dicMissionByIndex.Values)
		{
			if (data.mission_Kind == eKind)
				AddProgress(data, unValue);
		}
	}

	/// <summary>
	/// One more of the kind happened on the given stage, boss or item: only the missions asking
	/// for that TID count it.
	/// </summary>
	public void CheckMission_ClearCheckIndexData(eMISSION_KIND eKind, uint unIndexData)
	{
		foreach (MissionData data in m_dicMissionByIndex.Values)
		{
			if (data.mission_Kind == eKind && m_dicMissionTarget[data.mission_Index] == unIndexData)
				AddProgress(data, data.currentProgress + 1);
		}
	}

	/// <summary>
	/// An NPC was killed: it counts for the NPC kills, and a boss also for the boss kills and for
	/// the missions asking for that boss.
	/// </summary>
	public void CheckMission_NpcType(NpcInfo.NpcProp prop)
	{
		if (prop == null)
			return;

		if (prop.Npc_Type == eNPC_TYPE.eMONSTER || prop.Npc_Type == eNPC_TYPE.eNPC)
			CheckMission(eMISSION_KIND.eKILL_NPC);

		if (prop.Npc_Class == eNPC_CLASS.eBOSS || prop.Npc_Class == eNPC_CLASS.eRAIDBOSS)
		{
			CheckMission(eMISSION_KIND.eKILL_BOSS);
			CheckMission_ClearCheckIndexData(prop.Npc_Class == eNPC_CLASS.eRAIDBOSS ? eMISSION_KIND.eKILL_SPECIFIC_RAIDBOSS : eMISSION_KIND.eKILL_SPECIFIC_BOSS, prop.Npc_Code);
		}
	}

	/// <summary>
	/// The stage star missions take the stars earned so far; the current one is the first whose
	/// reward is not taken (the last when all are).
	/// </summary>
	public void CheckMission_StackUpStar()
	{
		int nStar = UserManager.instance.m_CurPlayingCharInfo.GetAllStageRankInfo();
		m_CurStageMissionIdx = -1;
		for (int i = 0; i < m_TotalStageMissions.Count; ++i)
		{
			AddProgress(m_TotalStageMissions[i], nStar);
			if (m_CurStageMissionIdx < 0 && m_TotalStageMissions[i].missionState != eMISSION_CLEAR_STATE.eHAVE_CLEARED)
				m_CurStageMissionIdx = i;
		}
		if (m_CurStageMissionIdx < 0)
			m_CurStageMissionIdx = Mathf.Max(0, m_TotalStageMissions.Count - 1);
	}

	private void AddProgress(MissionData data, long lProgress)
	{
		if (data.missionState != eMISSION_CLEAR_STATE.eNOT_CLEAR)
			return;

		data.currentProgress = lProgress;
		if (data.currentProgress >= data.mission_Value)
		{
			data.missionState = eMISSION_CLEAR_STATE.eCLEAR;
			SetNewMarkOnEachMission();
		}
	}

	public void SetRewardState(MissionData data, eMISSION_CLEAR_STATE eState)
	{
		if (data == null)
			return;

		data.missionState = eState;
		SetNewMarkOnEachMission();
	}

	/// <summary>
	/// A tab is marked new while one of its missions has a reward ready.
	/// </summary>
	public void SetNewMarkOnEachMission()
	{
		foreach (MissionList list in m_dicMissionLists.Values)
		{
			list.bNewMark = false;
			for (int i = 0; i < list.missionData.Count; ++i)
			{
				if (list.missionData[i].missionState == eMISSION_CLEAR_STATE.eCLEAR)
				{
					list.bNewMark = true;
					break;
				}
			}
		}
	}

	public bool GetNewMark(eMISSION_TYPE eType)
	{
		return m_dicMissionLists[eType].bNewMark;
	}

	public bool CheckIsMissionStateNew()
	{
		foreach (MissionList list in m_dicMissionLists.Values)
		{
			if (list.bNewMark)
				return true;
		}
		return false;
	}

	/// <summary>
	/// The mission screen opens on the daily tab with fresh marks.
	/// </summary>
	public void InitMissionUITab()
	{
		m_eMissionUITab = eMISSION_TYPE.eDAILY;
		SetNewMarkOnEachMission();
	}

	/// <summary>
	/// A new day, which the server took (the daily sync's reply): the daily missions start over.
	/// </summary>
	public void ClearDailyMission()
	{
		for (int i = 0; i < m_DailyMission.missionData.Count; ++i)
		{
			m_DailyMission.missionData[i].currentProgress = 0;
			m_DailyMission.missionData[i].missionState = eMISSION_CLEAR_STATE.eNOT_CLEAR;
		}
		SetNewMarkOnEachMission();
	}
}
