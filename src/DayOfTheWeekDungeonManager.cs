using System;
using UnityEngine;
using blame_messages;
using ObteVex;

/// <summary>
/// The day-of-the-week dungeon: the day and difficulty chosen in its lobby, the stage being
/// played, the day's free pass, and the run's entry, next stage and clear.
/// </summary>
public class DayOfTheWeekDungeonManager : BaseManager
{
	private static DayOfTheWeekDungeonManager m_Instance = null;

	public static DayOfTheWeekDungeonManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(DayOfTheWeekDungeonManager).Name).AddComponent<DayOfTheWeekDungeonManager>();
				}
				else
				{
					m_Instance = new DayOfTheWeekDungeonManager();
				}
			}
			return m_Instance;
		}
	}

	// The date the played character used its free pass (kept in PlayerPrefs); a pass is one a day.
	private string FreePassKey
	{
		get { return "DayFreePass" + UserManager.instance.m_CurPlayingCharInfo.UniqueIndex; }
	}

	public DayoftheWeek eDayOfTheWeek { get; set; }
	public DungeonLevel eDungeonLevel { get; set; }

	/// <summary>
	/// The stage index played: the chosen difficulty's start stage, then each next stage.
	/// </summary>
	public int nMapIndex { get; set; }

	/// <summary>
	/// The lobby was opened before, so it shows the day chosen then instead of today.
	/// </summary>
	public bool bFirstDayOfTheWeek { get; set; }

	public DayoftheWeek eToday
	{
		get { return (DayoftheWeek)(int)DateTime.Now.DayOfWeek; }
	}

	/// <summary>
	/// Today's free pass is used; it comes back the next day.
	/// </summary>
	public bool bFreePassUse
	{
		get { return PlayerPrefs.GetString(FreePassKey) == DateTime.Now.ToString("yyyyMMdd"); }
		set { PlayerPrefs.SetString(FreePassKey, value ? DateTime.Now.ToString("yyyyMMdd") : string.Empty); }
	}

	public override void Process()
	{
	}

	public override void Destroy()
	{
		base.Destroy();
	}

	public void LobbyDungeonJoin()
	{
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.DayOfTheWeekDungeon);
	}

	/// <summary>
	/// The server let the player in: the stage's map loads and the game starts.
	/// </summary>
	public void DungeonStart()
	{
		MapManager.instance.m_strSceneMapName = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_FILE_NAME(CDataManager.dyMapDataSequenceIndex[(uint)nMapIndex]);
		InGameManager.instance.m_bOffLine = true;
		SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_DAY_OF_THE_WEEK_DUNGEON);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eINGAME);
	}

	/// <summary>
	/// A stage's trigger sends the run on to the next stage of the dungeon.
	/// </summary>
	public void NextStage(int nStageIndex)
	{
		nMapIndex = nStageIndex;
		SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.IN_GAME);
		NpcManager.instance.ClearLists();
		SpawnDataManager.instance.EventTriggerIndex = nStageIndex;
		DungeonStart();
	}

	/// <summary>
	/// The server took the clear: the clear screen shows the time and the difficulty's reward (its
	/// REWARD_GROUP's item, REWARD_COUNT of it).
	/// </summary>
	public void ClearDungeon(ClearDayDungeonRepl msg)
	{
		EventMapData eventMapData = CDataManager.dyEventMapDataList[(int)eDayOfTheWeek][(int)eDungeonLevel];
		uint unItemCode = 0;
		string[] strReward = UtilManager.instance.GetDataValue(eventMapData.strRewardGroup, ",");
		if (strReward.Length > 0)
			uint.TryParse(strReward[0], out unItemCode);
		ItemData material = ItemManager.instance.GenerateItem(unItemCode);
		if (msg.getmaterial != null)
		{
			InventoryManager.instance.InsertItemToInventory(NetworkManager.instance.ParseMaterialInfo(msg.getmaterial), false);
		}

		MissionManager.instance.CheckMission(eMISSION_KIND.eCLEAR_DAILY_DUNGEON);

		UI_DayOftheWeekClear uiClear = (UI_DayOftheWeekClear)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.DayOftheWeekClear);
		uiClear.Init((int)InGameManager.instance.m_fGameDurationTime, material, eventMapData.RewardCount);
	}
}
