using UnityEngine;
using ObteVex;

/// <summary>
/// The multi-player game the player is in (raid, PvP, free fight, or alone): its party slots, the
/// players the server placed, the dungeon and the raid boss's fury. The server's broadcasts fill it;
/// the lobby screens and the in-game managers read it.
/// </summary>
public class RaidManager : BaseManager
{
	public const int PARTY_MEMBER_MAX = 4;

	public enum SelectedMode
	{
		NONE,
		Alone,
		RAID,
		PVP,
		FREE_PVP,
	}

	public enum eRaidQuickPlay
	{
		NONE,
		QUICK,
		INVITE,
		RETRY,
	}

	/// <summary>
	/// One slot of the party: the member's player data (no name while the slot is free), its slot
	/// position, PvP record and whether an AI plays it.
	/// </summary>
	public class RaidMemberInfo
	{
		public PlayerInfo rMemInfo = new PlayerInfo();
		public long position;
		public long pvpScore;
		public long pvpRank;
		public bool bAI;

		public RaidMemberInfo()
		{
			rMemInfo.strName = null;
		}
	}

	/// <summary>
	/// A player the server placed on the field: its object id, hit points, stance and start point.
	/// </summary>
	public class RaidPcInfo
	{
		public long id;
		public string name;
		public long iHP;
		public long imax_hp;
		public long istance;
		public Vector3 iStartPos;
	}

	private static RaidManager m_Instance;
	public static RaidManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(RaidManager).Name).AddComponent<RaidManager>();
				}
				else
				{
					m_Instance = new RaidManager();
				}
				m_Instance.Initialize();
			}
			return m_Instance;
		}
	}

	public SelectedMode m_SelectedMode = SelectedMode.NONE;
	public eRaidQuickPlay m_eQuickPlay = eRaidQuickPlay.NONE;
	public RaidMemberInfo[] m_PartyMemberList;
	public RaidPcInfo[] m_RaidPcInfo;
	public string[] m_DeletedMembers;
	public string m_MasterRaidName;
	public bool m_bPublicRaid;
	public int dungeonID;
	public string m_strDungeonKey;
	public int m_strLastDungeonIndex;

	public float m_fRaidBossFuryGage;
	public RaidStateData m_CurRaidStateData;
	public bool m_bBossFury;

	/// <summary>
	/// Empties the party (every slot free) and the placed players.
	/// </summary>
	public override void Initialize()
	{
		m_PartyMemberList = new RaidMemberInfo[PARTY_MEMBER_MAX];
		m_RaidPcInfo = new RaidPcInfo[PARTY_MEMBER_MAX];
		for (int i = 0; i < PARTY_MEMBER_MAX; ++i)
		{
			m_PartyMemberList[i] = new RaidMemberInfo();
			m_RaidPcInfo[i] = new RaidPcInfo();
		}
		InitDeleteMember();
		m_MasterRaidName = null;
		m_fRaidBossFuryGage = 0;
		m_bBossFury = false;
	}

	public void InitDeleteMember()
	{
		m_DeletedMembers = new string[PARTY_MEMBER_MAX];
	}

	/// <summary>
	/// The slot of the member of that name, -1 when none has it.
	/// </summary>
	public int GetMemberIndexByName(string p_strName)
	{
		for (int i = 0; p_strName != null && i < m_PartyMemberList.Length; ++i)
		{
			if (p_strName.Equals(m_PartyMemberList[i].rMemInfo.strName))
			{
				return i;
			}
		}
		return -1;
	}

	public RaidMemberInfo GetMemberInfoByName(string p_strName)
	{
		int iIndex = GetMemberIndexByName(p_strName);
		return iIndex >= 0 ? m_PartyMemberList[iIndex] : null;
	}

	/// <summary>
	/// The map of the raid dungeon being played.
	/// </summary>
	public MapData GetMapDataCurRaidDungeon()
	{
		return MapManager.instance.GetMapDataByStageIndex(dungeonID);
	}

	/// <summary>
	/// Accepts a raid invitation: the raid's dungeon, joined with the invitation key.
	/// </summary>
	public void InviateRaid(int p_iDungeonID, string p_strInvitationKey)
	{
		dungeonID = p_iDungeonID;
		m_strDungeonKey = p_strInvitationKey;
		m_SelectedMode = SelectedMode.RAID;
		m_eQuickPlay = eRaidQuickPlay.INVITE;
		NetworkManager.instance.networkSender.SendConfirmRaidMessageReq(p_strInvitationKey);
	}

	/// <summary>
	/// The raid boss's state data (fury and groggy skills) for the dungeon's boss.
	/// </summary>
	public void SetRaidStateData()
	{
		m_CurRaidStateData = null;
		CharacterBase boss = NpcManager.instance.NpcBoss;
		NpcInfo.NpcProp prop = boss != null && boss.m_CharAi != null ? boss.m_CharAi.GetNpcProp() : null;
		if (prop != null && CDataManager.dyRaidStateData != null)
		{
			RaidStateData stateData;
			if (CDataManager.dyRaidStateData.TryGetValue((int)prop.Npc_Code, out stateData))
			{
				m_CurRaidStateData = stateData;
			}
		}
	}

	/// <summary>
	/// The boss goes into fury: it uses its fury skill ahead of anything else.
	/// </summary>
	public void FuryBossFury()
	{
		m_bBossFury = true;
		CharacterBase boss = NpcManager.instance.NpcBoss;
		NpcAI bossAI = boss != null ? boss.m_CharAi as NpcAI : null;
		if (bossAI != null && m_CurRaidStateData != null && m_CurRaidStateData.m_iFurySkill != 0)
		{
			bossAI.SetFuryState(m_CurRaidStateData.m_iFurySkill);
		}
	}

	/// <summary>
	/// The boss's fury was broken: it is stunned for its groggy time.
	/// </summary>
	public void BrokenBossFury()
	{
		m_bBossFury = false;
		m_fRaidBossFuryGage = 0;
		CharacterBase boss = NpcManager.instance.NpcBoss;
		NpcAI bossAI = boss != null ? boss.m_CharAi as NpcAI : null;
		if (bossAI != null && m_CurRaidStateData != null && m_CurRaidStateData.m_iGroggySkill != 0)
		{
			bossAI.SetFuryState(m_CurRaidStateData.m_iGroggySkill);
		}
	}

	/// <summary>
	/// The boss's entrance scene in a raid: the party stops while it plays (true) and goes on after.
	/// </summary>
	public void SetRaidCutScene(bool p_bEnd)
	{
		SetRaidStateData();
		for (int i = 0; PlayerManager.instance.m_PlayerInfo != null && i < PlayerManager.instance.m_PlayerInfo.Count; ++i)
		{
			CharacterBase player = PlayerManager.instance.m_PlayerInfo[i].playerCharBase;
			if (player != null && player.m_CharAi != null && player.m_CharAi.GetAIController() != null && p_bEnd == false)
			{
				player.m_CharAi.GetAIController().RemoveAllAction();
			}
		}
	}
}
