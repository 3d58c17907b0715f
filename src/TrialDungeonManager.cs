using System.Collections.Generic;
using UnityEngine;
using blame_messages;
using ObteVex;

/// <summary>
/// The trial tower: its floors are the eTRIAL stages 36001, 36002, ... (36000 + floor). Keeps the
/// last floor cleared, the floor chosen in the lobby, the run's timer, and the run's entry and
/// results.
/// </summary>
public class TrialDungeonManager : BaseManager
{
	public const int FLOOR_STAGE_BASE = 36000;

	private static TrialDungeonManager m_Instance = null;

	public static TrialDungeonManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(TrialDungeonManager).Name).AddComponent<TrialDungeonManager>();
				}
				else
				{
					m_Instance = new TrialDungeonManager();
				}
				m_Instance.Initialize();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// The stage index of the floor entered or about to be entered.
	/// </summary>
	public int curTrialDungeonIdx;

	// The last floor cleared (0: none), the highest floor that may be played (the one above it),
	// and the floor chosen in the lobby.
	public int m_LastFloor;
	public int m_PlayableFloor;
	public int m_SelFloor;

	/// <summary>
	/// The run's timer counts once the opening scenario talk has ended.
	/// </summary>
	public bool m_bStartTimer;

	public override void Initialize()
	{
		// The highest floor the server has among the character's cleared maps.
		int nClearedFloor = 0;
		List<WorldMapInfo> maps = UserManager.instance.m_CurPlayingCharInfo != null ? UserManager.instance.m_CurPlayingCharInfo.MapInfos : null;
		for (int i = 0; maps != null && i < maps.Count; ++i)
		{
			if (maps[i].dungeon_id > FLOOR_STAGE_BASE && maps[i].dungeon_id < FLOOR_STAGE_BASE + 1000)
				nClearedFloor = Mathf.Max(nClearedFloor, (int)maps[i].dungeon_id - FLOOR_STAGE_BASE);
		}
		SetDungeonFloor(nClearedFloor);
		m_SelFloor = m_PlayableFloor;
		curTrialDungeonIdx = FLOOR_STAGE_BASE + m_PlayableFloor;
		m_bStartTimer = false;
	}

	public override void Process()
	{
	}

	public override void Destroy()
	{
		base.Destroy();
	}

	/// <summary>
	/// The floor was cleared: the one above it becomes playable.
	/// </summary>
	public void SetDungeonFloor(int nClearedFloor)
	{
		m_LastFloor = nClearedFloor;
		m_PlayableFloor = nClearedFloor + 1;
	}

	/// <summary>
	/// The tower's floors from the map table, lowest first.
	/// </summary>
	public List<MapData> GetTrialTowerMapdatas(List<MapData> mapDatas)
	{
		List<MapData> floors = new List<MapData>();
		for (int i = 0; i < mapDatas.Count; ++i)
		{
			if (mapDatas[i].ModeType == eMAP_MODE_TYPE.eTRIAL)
				floors.Add(mapDatas[i]);
		}
		floors.Sort((a, b) => a.StageIndex.CompareTo(b.StageIndex));
		return floors;
	}

	/// <summary>
	/// The server let the player in (the gauge it took came in the reply's wallets): the floor's
	/// map loads and the game starts, its timer waiting for the opening talk.
	/// </summary>
	public void EnterDungeon(bool bGaugeUse, long lRemainGauge)
	{
		m_bStartTimer = false;
		MapManager.instance.m_strSceneMapName = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_FILE_NAME(CDataManager.dyMapDataSequenceIndex[(uint)curTrialDungeonIdx]);
		InGameManager.instance.m_bOffLine = true;
		SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_TRIAL_DUNGEON);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eINGAME);
	}

	/// <summary>
	/// The mini shop's buffs bought in the mode's lobby (slots 0 to 2: the stage's MapData skills)
	/// are on the hero for the stage.
	/// </summary>
	public void ApplyMiniShopBuffs(CharacterBase hero, CommonValue.eSHOPINFOMODE eShopMode, int nStageIndex)
	{
		CharacterLobbyInfo lobbyInfo = UserManager.instance.m_CurPlayingCharInfo;
		bool[] bought = lobbyInfo.mShopInfos[lobbyInfo.gModeName[(int)eShopMode]].bMiniShopBuy;
		MapData mapData = MapManager.instance.GetMapDataByStageIndex(nStageIndex);
		uint[] skills = { mapData.MiniShop_1st_SkillCode, mapData.MiniShop_2nd_SkillCode, mapData.MiniShop_3rd_SkillCode };
		List<long> hpEffectColorGroup = new List<long>();
		int hpEffectSpawnCount = 0;
		for (int i = 0; i < skills.Length; ++i)
		{
			if (bought[i])
				hero.BuffLinkSkill(hero, hero.GetAttackInfo((int)skills[i]).skillinfo, 0, false, ref hpEffectColorGroup, ref hpEffectSpawnCount);
		}
	}

	/// <summary>
	/// The server took the clear: its rewards are the player's and the clear screen shows them.
	/// </summary>
	public void DungeonResultShow(ClearTrialDungeonRepl msg)
	{
		m_bStartTimer = false;

		if (msg.wallet != null)
			UserManager.instance.SetGoods(msg.wallet);

		for (int i = 0; i < msg.getitems.Count; ++i)
		{
			InventoryManager.instance.InsertItemToInventory(NetworkManager.instance.ParseItemInfo(msg.getitems[i]), true);
		}

		MissionManager.instance.CheckMission(eMISSION_KIND.eCLEAR_TRIAL_DUNGEON);
		MissionManager.instance.CheckMission_ClearCheckIndexData(eMISSION_KIND.eCLEAR_SPECIFIC_TRIAL_DUNGEON, (uint)curTrialDungeonIdx);

		UI_TrialDungeonClear uiClear = (UI_TrialDungeonClear)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TrialDungeonClear);
		uiClear.Init(msg);
	}

	/// <summary>
	/// The run failed (time out, death or giving up): the fail screen shows the time played and
	/// the experience gained.
	/// </summary>
	public void ShowMissionFailResult()
	{
		m_bStartTimer = false;
		UI_TrialDungeonFail uiFail = (UI_TrialDungeonFail)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TrialDungeonFail);
		uiFail.Init((int)InGameManager.instance.m_TrialDungeonPTime, InGameManager.instance.m_nCurretnGainExp);
	}
}
