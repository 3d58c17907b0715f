using System.Collections.Generic;
using UnityEngine;
using blame_messages;
using ObteVex;

/// <summary>
/// The scenario quests (CDataManager.ScenarioDatas) by index, the one the player is on, the lobby's
/// new-quest mark and the kills counted in a scenario dungeon.
/// </summary>
public class QuestManager : BaseManager
{
	private const string NEW_MARK_KEY = "QuestNew";

	private static QuestManager m_Instance = null;

	public static QuestManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(QuestManager).Name).AddComponent<QuestManager>();
				}
				else
				{
					m_Instance = new QuestManager();
				}
			}
			return m_Instance;
		}
	}

	private Dictionary<int, ScenarioData> m_dicByQuestIndex = new Dictionary<int, ScenarioData>();
	// Kills of each NPC code in the scenario dungeon being played.
	private Dictionary<uint, int> m_dicScenarioCurCount = new Dictionary<uint, int>();

	/// <summary>
	/// A quest was opened and its talk not yet seen; kept in PlayerPrefs across runs.
	/// </summary>
	public bool m_bNewScenario;

	/// <summary>
	/// The scenario dungeon was cleared and its completion sent.
	/// </summary>
	public bool m_bFinishScenario;

	public Dictionary<int, ScenarioData> DicByQuestIndex
	{
		get { return m_dicByQuestIndex; }
	}

	/// <summary>
	/// The first quest, in index order, whose reward is not taken; null when all are done.
	/// </summary>
	public ScenarioData CurrentQuest
	{
		get
		{
			ScenarioData current = null;
			foreach (ScenarioData data in m_dicByQuestIndex.Values)
			{
				if (data.State == ScenarioData.eSCENARIO_STATE.REWARDED)
					continue;
				if (current == null || data.ScenarioIndex < current.ScenarioIndex)
					current = data;
			}
			return current;
		}
	}

	public override void Initialize()
	{
		m_dicByQuestIndex.Clear();
		for (int i = 0; i < CDataManager.ScenarioDatas.Count; ++i)
		{
			m_dicByQuestIndex[CDataManager.ScenarioDatas[i].ScenarioIndex] = CDataManager.ScenarioDatas[i];
		}
		m_dicScenarioCurCount.Clear();
		m_bNewScenario = PlayerPrefs.GetInt(NEW_MARK_KEY, 0) == 1;
		m_bFinishScenario = false;
	}

	public override void Process()
	{
	}

	public override void Destroy()
	{
		base.Destroy();
	}

	/// <summary>
	/// The reply to opening the current quest: it is open now. The server also lists the
	/// scenarios the character has opened; quests open in index order, so the first that many are
	/// open at least.
	/// </summary>
	public void SetScenarioServerData(List<ScenarioInfo> scenarios)
	{
		ScenarioData current = CurrentQuest;
		if (current != null)
			current.IsOpen = true;

		List<int> indexes = new List<int>(m_dicByQuestIndex.Keys);
		indexes.Sort();
		for (int i = 0; i < indexes.Count && i < scenarios.Count; ++i)
		{
			ScenarioData data = m_dicByQuestIndex[indexes[i]];
			if (data.State == ScenarioData.eSCENARIO_STATE.NOT_OPEN)
				data.State = ScenarioData.eSCENARIO_STATE.OPEN;
		}
		m_dicScenarioCurCount.Clear();
		m_bFinishScenario = false;
		SetScenarioNewMark(true);
	}

	public void SetScenarioNewMark(bool bNew)
	{
		m_bNewScenario = bNew;
		PlayerPrefs.SetInt(NEW_MARK_KEY, bNew ? 1 : 0);
	}

	public void SetScenarioCurCountByNpcCode(uint unNpcCode)
	{
		int nCount;
		m_dicScenarioCurCount.TryGetValue(unNpcCode, out nCount);
		m_dicScenarioCurCount[unNpcCode] = nCount + 1;
	}
}
